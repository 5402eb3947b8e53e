/// <summary>
/// A state handler whose only override gives the state name "Gift".
/// </summary>
public class GUIGiftStateHandler : GUIStateHandler {

	public override string getName()
	{
		return "Gift";
	}
}
