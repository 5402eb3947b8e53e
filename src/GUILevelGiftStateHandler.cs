/// <summary>
/// An empty GUIStateHandler subclass that adds and overrides no members.
/// </summary>
public class GUILevelGiftStateHandler : GUIStateHandler {
}
