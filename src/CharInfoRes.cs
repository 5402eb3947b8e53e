using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The character table, loaded by the scene Rfo_chi_begin_addition1 and kept for the whole game.
/// </summary>
public class CharInfoRes : MonoBehaviour
{
	private Dictionary<int, CharInfo> _charInfoDict = new Dictionary<int, CharInfo>();

	void Awake()
	{
		foreach (int[] row in InvItemInfoRes.readTable("CharInfo"))
		{
			_charInfoDict[row[0]] = new CharInfo { charId = row[0], charUniqueNameId = row[1] };
		}
		Inventory.mainInstance.charInfoRes = this;
		DontDestroyOnLoad(gameObject);
	}

	public CharInfo getCharInfo(int charId)
	{
		CharInfo charInfo;
		_charInfoDict.TryGetValue(charId, out charInfo);
		return charInfo;
	}
}
