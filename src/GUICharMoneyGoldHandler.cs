/// <summary>
/// An empty GUIStateHandler subclass that changes none of its base behaviour.
/// </summary>
public class GUICharMoneyGoldHandler : GUIStateHandler {
}
