/// <summary>
/// An ItemmallPay subclass whose one override returns its own PayMethodName.
/// </summary>
public class ItemmallPayXiaoMiOffline : ItemmallPay
{
	protected override string PayMethodName
	{
		get
		{
			return "XiaoMi";
		}
	}
}
