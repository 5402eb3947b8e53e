/// <summary>
/// A state handler whose only override gives the state name "QiangFa".
/// </summary>
public class GUIQiangFaStateHandler : GUIStateHandler {

	public override string getName()
	{
		return "QiangFa";
	}
}
