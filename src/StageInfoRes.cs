using UnityEngine;

/// <summary>
/// The stage table, loaded by the scene Rfo_chi_begin_additionFinal; none of its stages are read
/// by these scripts.
/// </summary>
public class StageInfoRes : MonoBehaviour
{
	void Awake()
	{
		Inventory.mainInstance.stageInfoRes = this;
		DontDestroyOnLoad(gameObject);
	}
}
