/*
 * Both loaders walk rows, which yields tab-split lines and skips blank ones and those starting
 * with '#'. Rows whose first column is "pool" belong to egg pools, and all others are item mall
 * entries. Nothing is cached: each call parses the whole text again.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Reads the item mall and its egg pools from Resources/Itemmall.txt.
/// </summary>
public class ResourceLoader
{
	/// <summary>
	/// Calls back synchronously and always with true; ItemMallManager relies on that.
	/// </summary>
	public void loadItemmall(System.Action<bool, GameConnectionData> callback)
	{
		GameItemmallData itemmallData = new GameItemmallData();
		foreach (string[] f in rows())
		{
			if (f[0] == "pool")
			{
				continue;
			}
			GameItemmallData.Data data = new GameItemmallData.Data();
			data._id = f[0];
			data._type = f[1];
			data._name = f[2];
			data._productIdentifier = f[3];
			// An entry row needs 15 columns in this order; a shorter row throws before the entry
			// is added.
			data._costGoldcoin = int.Parse(f[4]);
			data._promoteCostGoldcoin = int.Parse(f[5]);
			data._costPay = float.Parse(f[6], CultureInfo.InvariantCulture);
			data._addGoldcoin = int.Parse(f[7]);
			data._addCash = int.Parse(f[8]);
			data._addBattleEnergy = int.Parse(f[9]);
			data._addVersusEnergy = int.Parse(f[10]);
			data._addInvSize = int.Parse(f[11]);
			data._enableDoubleGain = int.Parse(f[12]);
			data._eggPoolGroupId = int.Parse(f[13]);
			data._boxGroupId = int.Parse(f[14]);
			itemmallData._dataList.Add(data);
		}
		callback(true, itemmallData);
	}

	/// <summary>
	/// The cards an egg of the group can hold; for an item the level column is its quantity.
	/// </summary>
	public List<ItemCharSupporterInfo> loadEggPool(int groupId)
	{
		List<ItemCharSupporterInfo> eggPool = new List<ItemCharSupporterInfo>();
		foreach (string[] f in rows())
		{
			// Pool row columns are "pool", group id, kind, id, then level or item quantity. Any
			// kind other than "item" or "char" makes a supporter.
			if (f[0] != "pool" || int.Parse(f[1]) != groupId)
			{
				continue;
			}
			int id = int.Parse(f[3]);
			int level = int.Parse(f[4]);
			if (f[2] == "item")
			{
				eggPool.Add(new ItemCharSupporterInfo(new InvItemData { itemId = id, qty = level }));
			}
			else if (f[2] == "char")
			{
				eggPool.Add(new ItemCharSupporterInfo(new CharAttrib { charId = id, level = level }));
			}
			else
			{
				eggPool.Add(new ItemCharSupporterInfo(new SupporterAttrib { supporterId = id, level = level }));
			}
		}
		return eggPool;
	}

	private static IEnumerable<string[]> rows()
	{
		foreach (string line in Resources.Load<TextAsset>("Itemmall").text.Split('\n'))
		{
			// Without the trim, a blank line of a CRLF file would be "\r", pass the length check
			// and be read as an entry.
			string row = line.TrimEnd('\r');
			if (row.Length > 0 && row[0] != '#')
			{
				yield return row.Split('\t');
			}
		}
	}
}
