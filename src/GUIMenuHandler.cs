/// <summary>
/// A GUIStateHandler subclass that has no members and overrides nothing.
/// </summary>
public class GUIMenuHandler : GUIStateHandler {
}
