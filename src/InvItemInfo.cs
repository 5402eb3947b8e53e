/// <summary>
/// Pairs an item id with the name text id that TextResLang lookups use.
/// </summary>
public class InvItemInfo
{
	public int itemId;
	public int itemNameId;
}
