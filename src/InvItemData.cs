/// <summary>
/// An item the player owns; its info comes from the item table.
/// </summary>
public class InvItemData
{
	public string uid;
	public int itemId;
	public int qty;

	public InvItemInfo itemInfo
	{
		get
		{
			return Inventory.mainInstance.invItemInfoRes.getItemInfo(itemId);
		}
	}
}
