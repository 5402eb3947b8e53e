/// <summary>
/// Stores the string of the EnterStateStringParam it enters with; any other parameter type fails
/// the cast.
/// </summary>
public class GUIZhengTaoStateHandler : GUIStateHandler {

	public string _stringParam;

	public override string getName()
	{
		return "ZhengTao";
	}

	public override void enterState(EnterStateParam param)
	{
		_stringParam = ((EnterStateStringParam)param)._stringParam;
	}
}
