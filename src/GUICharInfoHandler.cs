/// <summary>
/// A GUIStateHandler subclass with no members of its own; it only inherits.
/// </summary>
public class GUICharInfoHandler : GUIStateHandler {
}
