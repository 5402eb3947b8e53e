/// <summary>
/// A state handler whose only override gives the state name "Main".
/// </summary>
public class GUIMainStateHandler : GUIStateHandler {

	public override string getName()
	{
		return "Main";
	}
}
