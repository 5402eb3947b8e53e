using UnityEngine;

// The battle scene's controller. That scene is not part of this project: only the calls NGSTeam
// makes are here, and the battle's own VIP handling is not.
public class BattleMain : MonoBehaviour {

	public static BattleMain findInstance
	{
		get { return FindObjectOfType<BattleMain>(); }
	}

	public void Replay()
	{
		Application.LoadLevel(Application.loadedLevelName);
	}

	public void PayedVIP()
	{
		Debug.Log("BattleMain.PayedVIP");
	}

	public void BuyBackVip()
	{
		Debug.Log("BattleMain.BuyBackVip");
	}
}
