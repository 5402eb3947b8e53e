/// <summary>
/// A GUIStateHandler subclass that adds nothing to the base class.
/// </summary>
public class GUIPopupWaitServerStateHandler : GUIStateHandler {
}
