/// <summary>
/// A GUIStateHandler subclass that declares nothing and inherits all behaviour.
/// </summary>
public class GUIGameConnectionEventHandler : GUIStateHandler {
}
