/// <summary>
/// An ItemmallPay subclass that differs from its siblings only in PayMethodName.
/// </summary>
public class ItemmallPayMMPayOffline : ItemmallPay
{
	protected override string PayMethodName
	{
		get
		{
			return "MMPay";
		}
	}
}
