/// <summary>
/// A tunnel in a lane of the GoToWork stage.
/// </summary>
public class TunnelControl : LineControl {
}
