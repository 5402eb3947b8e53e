/// <summary>
/// An ItemmallPay subclass that only overrides PayMethodName with a fixed name.
/// </summary>
public class ItemmallPayEGamePayOffline : ItemmallPay
{
	protected override string PayMethodName
	{
		get
		{
			return "EGamePay";
		}
	}
}
