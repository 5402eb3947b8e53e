/// <summary>
/// A state handler whose only override gives the state name "TaoFa".
/// </summary>
public class GUITaoFaStateHandler : GUIStateHandler {

	public override string getName()
	{
		return "TaoFa";
	}
}
