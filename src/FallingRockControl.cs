/// <summary>
/// A falling rock in a lane of the GoToWork stage.
/// </summary>
public class FallingRockControl : LineControl {
}
