/// <summary>
/// An ItemmallPay subclass whose only override gives the name "Purchased".
/// </summary>
public class ItemmallPayPurchased : ItemmallPay
{
	protected override string PayMethodName
	{
		get
		{
			return "Purchased";
		}
	}
}
