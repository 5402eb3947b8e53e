/// <summary>
/// A GUIStateHandler subclass that declares no fields, methods or overrides.
/// </summary>
public class GUIPopupSortStateHandler : GUIStateHandler {
}
