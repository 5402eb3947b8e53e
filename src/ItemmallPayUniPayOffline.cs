/// <summary>
/// An ItemmallPay subclass that only supplies a fixed PayMethodName string.
/// </summary>
public class ItemmallPayUniPayOffline : ItemmallPay
{
	protected override string PayMethodName
	{
		get
		{
			return "UniPay";
		}
	}
}
