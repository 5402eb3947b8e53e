using UnityEngine;

/// <summary>
/// Persistent object that sends commands to the game server and loads the camp after the prologue.
/// </summary>
public class GameConnectionEvent : MonoBehaviour
{
	public delegate void OnBuyItemmallDelegate(bool result, string statusCode, GameBuyItemmallData buyItemmallData);

	private static GameConnectionEvent _instance;

	void Awake()
	{
		if (_instance != null)
		{
			Destroy(gameObject);
			return;
		}

		_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	public static GameConnectionEvent Instance
	{
		get
		{
			return _instance;
		}
	}

	public void excuteCmd(object cmd)
	{
		GameServer.receive(cmd);
	}

	public void onPrologueCutSceneEnd()
	{
		CutSceneProgramme.cutSceneEndEvent -= onPrologueCutSceneEnd;
		Application.LoadLevel("Rfo_chi_camp");
	}
}
