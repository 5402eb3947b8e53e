using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The supporter table, loaded by the scene Rfo_chi_begin_addition2 and kept for the whole game.
/// </summary>
public class SupporterInfoRes : MonoBehaviour
{
	private Dictionary<int, SupporterInfo> _supporterInfoDict = new Dictionary<int, SupporterInfo>();

	void Awake()
	{
		foreach (int[] row in InvItemInfoRes.readTable("SupporterInfo"))
		{
			_supporterInfoDict[row[0]] = new SupporterInfo { supporterId = row[0], charUniqueNameId = row[1] };
		}
		Inventory.mainInstance.supporterInfoRes = this;
		DontDestroyOnLoad(gameObject);
	}

	public SupporterInfo getSupporterInfo(int supporterId)
	{
		SupporterInfo supporterInfo;
		_supporterInfoDict.TryGetValue(supporterId, out supporterInfo);
		return supporterInfo;
	}
}
