/// <summary>
/// A GUIStateHandler subclass with no members, relying wholly on its base.
/// </summary>
public class GUIPopupEggListTeamStateHandler : GUIStateHandler {
}
