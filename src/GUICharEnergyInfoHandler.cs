/// <summary>
/// A GUIStateHandler subclass that overrides nothing and adds no members.
/// </summary>
public class GUICharEnergyInfoHandler : GUIStateHandler {
}
