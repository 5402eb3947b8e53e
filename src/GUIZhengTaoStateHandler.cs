public class GUIZhengTaoStateHandler : GUIStateHandler {

	public override string getName()
	{
		return "ZhengTao";
	}
}
