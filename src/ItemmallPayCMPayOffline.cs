/// <summary>
/// An ItemmallPay subclass whose only override supplies its PayMethodName string.
/// </summary>
public class ItemmallPayCMPayOffline : ItemmallPay
{
	protected override string PayMethodName
	{
		get
		{
			return "CMPay";
		}
	}
}
