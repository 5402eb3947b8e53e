/// <summary>
/// A character the player owns; its info comes from the character table.
/// </summary>
public class CharAttrib
{
	public string uid;
	public int charId;
	public int level;

	public CharInfo charInfo
	{
		get
		{
			return Inventory.mainInstance.charInfoRes.getCharInfo(charId);
		}
	}
}
