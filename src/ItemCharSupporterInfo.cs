/// <summary>
/// One card: an item, a character or a supporter.
/// </summary>
public class ItemCharSupporterInfo
{
	public bool _isItem;
	public bool _isChar;
	public bool _isSupporter;

	public InvItemData ItemData { get; private set; }
	public CharAttrib CharAttrib { get; private set; }
	public SupporterAttrib SupporterAttrib { get; private set; }

	public ItemCharSupporterInfo(InvItemData itemData)
	{
		_isItem = true;
		ItemData = itemData;
	}

	public ItemCharSupporterInfo(CharAttrib charAttrib)
	{
		_isChar = true;
		CharAttrib = charAttrib;
	}

	public ItemCharSupporterInfo(SupporterAttrib supporterAttrib)
	{
		_isSupporter = true;
		SupporterAttrib = supporterAttrib;
	}

	/// <summary>
	/// A card can show only when the table has its info.
	/// </summary>
	public static bool canDisplayPopupCard(ItemCharSupporterInfo info)
	{
		if (info._isItem)
		{
			return info.ItemData != null && info.ItemData.itemInfo != null;
		}
		if (info._isChar)
		{
			return info.CharAttrib != null && info.CharAttrib.charInfo != null;
		}
		return info._isSupporter && info.SupporterAttrib != null && info.SupporterAttrib.supporterInfo != null;
	}
}
