public class GUIGiftStateHandler : GUIStateHandler {

	public string _giftType;

	public override string getName()
	{
		return "Gift";
	}

	public override void enterState(EnterStateParam param)
	{
		_giftType = ((EnterStateStringParam)param)._stringParam;
	}
}
