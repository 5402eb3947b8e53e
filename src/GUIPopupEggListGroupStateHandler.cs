/// <summary>
/// An empty GUIStateHandler subclass that inherits everything from its base.
/// </summary>
public class GUIPopupEggListGroupStateHandler : GUIStateHandler {
}
