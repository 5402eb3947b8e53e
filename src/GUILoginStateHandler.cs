/// <summary>
/// A state handler whose only override gives the state name "Login".
/// </summary>
public class GUILoginStateHandler : GUIStateHandler {

	public override string getName()
	{
		return "Login";
	}
}
