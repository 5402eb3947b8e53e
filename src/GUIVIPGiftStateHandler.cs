/// <summary>
/// A GUIStateHandler subclass with an empty body that inherits every member.
/// </summary>
public class GUIVIPGiftStateHandler : GUIStateHandler {
}
