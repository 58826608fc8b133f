/// <summary>
/// A pigeon in a lane of the GoToWork stage.
/// </summary>
public class PigeonControl : LineControl {
}
