using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The item table, loaded by the scene Rfo_chi_begin_addition3 and kept for the whole game.
/// </summary>
public class InvItemInfoRes : MonoBehaviour
{
	private Dictionary<int, InvItemInfo> _itemInfoDict = new Dictionary<int, InvItemInfo>();

	void Awake()
	{
		foreach (int[] row in readTable("ItemInfo"))
		{
			_itemInfoDict[row[0]] = new InvItemInfo { itemId = row[0], itemNameId = row[1] };
		}
		Inventory.mainInstance.invItemInfoRes = this;
		DontDestroyOnLoad(gameObject);
	}

	public InvItemInfo getItemInfo(int itemId)
	{
		InvItemInfo itemInfo;
		_itemInfoDict.TryGetValue(itemId, out itemInfo);
		return itemInfo;
	}

	/// <summary>
	/// Reads a table of "id nameId" lines; lines starting with # are comments.
	/// </summary>
	public static List<int[]> readTable(string name)
	{
		List<int[]> rows = new List<int[]>();
		foreach (string line in Resources.Load<TextAsset>(name).text.Split('\n'))
		{
			if (line.Trim().Length > 0 && !line.StartsWith("#"))
			{
				rows.Add(System.Array.ConvertAll(line.Trim().Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries), int.Parse));
			}
		}
		return rows;
	}
}
