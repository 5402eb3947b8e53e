/// <summary>
/// An empty GUIStateHandler subclass that overrides none of the base methods.
/// </summary>
public class GUIPopupSettingStateHandler : GUIStateHandler {
}
