/// <summary>
/// An ItemmallPay subclass whose single override returns a constant PayMethodName.
/// </summary>
public class ItemmallPayEhooPayOffline : ItemmallPay
{
	protected override string PayMethodName
	{
		get
		{
			return "EhooPay";
		}
	}
}
