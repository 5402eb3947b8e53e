/// <summary>
/// A supporter the player owns; its info comes from the supporter table.
/// </summary>
public class SupporterAttrib
{
	public string uid;
	public int supporterId;
	public int level;

	public SupporterInfo supporterInfo
	{
		get
		{
			return Inventory.mainInstance.supporterInfoRes.getSupporterInfo(supporterId);
		}
	}
}
