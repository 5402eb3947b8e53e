/*
 * Keeps the player's currencies, battle energy, flags and owned chars, supporters and items in
 * memory, shared through mainInstance. Cards get string uids from a counter that loadEntries moves
 * past every saved uid. Play time and energy run on Time.realtimeSinceStartup, measured from
 * reference times that loadGame stamps. Callers change fields directly, and nothing reaches
 * PlayerPrefs until saveGame runs.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's saved game, kept by a persistent object of the start scene: loaded from
/// PlayerPrefs when it wakes and written back by saveGame.
/// </summary>
public class Inventory : MonoBehaviour
{
	public enum QuantityResourceEnum
	{
		GOLDCOIN,
		CASH,
	}

	/// <summary>
	/// The length of both flag arrays. loadGame copies at most this many saved values, so any extra
	/// saved values are dropped.
	/// </summary>
	private const int FLAG_COUNT = 32;
	/// <summary>
	/// The cap that BattleEnergyMax returns. Regeneration stops there, OfflineManager clamps bought
	/// energy to it, and a save with no energy key starts full.
	/// </summary>
	private const int BATTLE_ENERGY_MAX = 30;
	private const float ENERGY_REGEN_SEC = 60f;

	public string playerName;
	public int goldcoin;
	public int cash;
	public int battleEnergy;
	public float gameTimeSec;
	public bool isVIP;
	public int[] bitFlagArray = new int[FLAG_COUNT];
	public bool[] tutorFlags = new bool[FLAG_COUNT];
	public List<CharAttrib> charAttribArray = new List<CharAttrib>();
	public List<SupporterAttrib> supporterAttribArray = new List<SupporterAttrib>();
	public List<InvItemData> itemDataArray = new List<InvItemData>();

	public string battleGuestPlayerId;
	public int battleGuestPlayerIsAlly;
	public bool loadGameFinished;

	public CharInfoRes charInfoRes;
	public SupporterInfoRes supporterInfoRes;
	public InvItemInfoRes invItemInfoRes;
	public StageInfoRes stageInfoRes;

	/// <summary>
	/// The counter behind newUID. It starts at 1, so newUID never gives "0", which grantedName and
	/// addItemCharSupporter use to mean no card.
	/// </summary>
	private int _nextUID = 1;
	private float _energyTime;
	private float _playTime;

	private static Inventory _mainInstance;

	/// <summary>
	/// The first Inventory lives across scene loads. A later one, such as the one Scenes.build
	/// makes when the start scene is built again, destroys itself before loading, so only the first
	/// reads PlayerPrefs.
	/// </summary>
	void Awake()
	{
		if (_mainInstance != null)
		{
			Destroy(gameObject);
			return;
		}

		_mainInstance = this;
		DontDestroyOnLoad(gameObject);
		loadGame();
	}

	void OnDestroy()
	{
		if (_mainInstance == this)
		{
			_mainInstance = null;
		}
	}

	public static Inventory mainInstance
	{
		get
		{
			return _mainInstance;
		}
	}

	public int BattleEnergyMax
	{
		get
		{
			return BATTLE_ENERGY_MAX;
		}
	}

	/// <summary>
	/// Adds the real time since the previous frame. saveGame stores the total as whole seconds, so
	/// each save drops the fraction.
	/// </summary>
	void Update()
	{
		gameTimeSec += Time.realtimeSinceStartup - _playTime;
		_playTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// One point of battle energy comes back every ENERGY_REGEN_SEC up to the max; time spent at
	/// the max is not banked.
	/// </summary>
	public void generateEnergy()
	{
		// At or above the max, the interval restarts now, so the first point after energy is spent
		// comes a full interval later.
		if (battleEnergy >= BattleEnergyMax)
		{
			_energyTime = Time.realtimeSinceStartup;
			return;
		}
		// Example: at 27 energy with 150 s since _energyTime, points come at 60 and 120 s. Energy
		// stops at 29, and the last 30 s carry over.
		while (Time.realtimeSinceStartup - _energyTime >= ENERGY_REGEN_SEC && battleEnergy < BattleEnergyMax)
		{
			battleEnergy++;
			_energyTime += ENERGY_REGEN_SEC;
		}
	}

	/// <summary>
	/// Adds value with no bounds, so a negative value subtracts. Any other enum value changes
	/// nothing.
	/// </summary>
	public void addQuantityResource(QuantityResourceEnum type, int value)
	{
		if (type == QuantityResourceEnum.GOLDCOIN)
		{
			goldcoin += value;
		}
		else if (type == QuantityResourceEnum.CASH)
		{
			cash += value;
		}
	}

	/// <summary>
	/// Appends a new entry with a fresh uid, even for an itemId already held, so quantities of one
	/// item are never merged.
	/// </summary>
	public string addItem(int itemId, int qty)
	{
		InvItemData itemData = new InvItemData { uid = newUID(), itemId = itemId, qty = qty };
		itemDataArray.Add(itemData);
		return itemData.uid;
	}

	public string addChar(int charId, int level)
	{
		CharAttrib charAttrib = new CharAttrib { uid = newUID(), charId = charId, level = level };
		charAttribArray.Add(charAttrib);
		return charAttrib.uid;
	}

	public string addSupporter(int supporterId, int level)
	{
		SupporterAttrib supporterAttrib = new SupporterAttrib { uid = newUID(), supporterId = supporterId, level = level };
		supporterAttribArray.Add(supporterAttrib);
		return supporterAttrib.uid;
	}

	private string newUID()
	{
		return (_nextUID++).ToString();
	}

	public InvItemData getItemData(string uid)
	{
		return itemDataArray.Find(itemData => itemData.uid == uid);
	}

	public CharAttrib getCharAttrib(string uid)
	{
		return charAttribArray.Find(charAttrib => charAttrib.uid == uid);
	}

	public SupporterAttrib getSupporterAttrib(string uid)
	{
		return supporterAttribArray.Find(supporterAttrib => supporterAttrib.uid == uid);
	}

	/// <summary>
	/// Lists are saved as "uid:id:amount" entries joined by commas, flags as comma lists.
	/// </summary>
	public void saveGame()
	{
		PlayerPrefs.SetString("playerName", playerName);
		PlayerPrefs.SetInt("goldcoin", goldcoin);
		PlayerPrefs.SetInt("cash", cash);
		PlayerPrefs.SetInt("battleEnergy", battleEnergy);
		PlayerPrefs.SetInt("gameTimeSec", (int)gameTimeSec);
		PlayerPrefs.SetInt("isVIP", isVIP ? 1 : 0);
		PlayerPrefs.SetString("bitFlags", string.Join(",", bitFlagArray));
		PlayerPrefs.SetString("tutorFlags", string.Join(",", System.Array.ConvertAll(tutorFlags, flag => flag ? 1 : 0)));
		// Example: two chars save as "1:101:5,2:102:1", each holding uid, charId and level, which
		// loadEntries parses back in that order.
		PlayerPrefs.SetString("chars", string.Join(",", charAttribArray.ConvertAll(c => c.uid + ":" + c.charId + ":" + c.level)));
		PlayerPrefs.SetString("supporters", string.Join(",", supporterAttribArray.ConvertAll(s => s.uid + ":" + s.supporterId + ":" + s.level)));
		PlayerPrefs.SetString("items", string.Join(",", itemDataArray.ConvertAll(i => i.uid + ":" + i.itemId + ":" + i.qty)));
		PlayerPrefs.Save();
	}

	private void loadGame()
	{
		playerName = PlayerPrefs.GetString("playerName", string.Empty);
		goldcoin = PlayerPrefs.GetInt("goldcoin", 0);
		cash = PlayerPrefs.GetInt("cash", 0);
		battleEnergy = PlayerPrefs.GetInt("battleEnergy", BattleEnergyMax);
		gameTimeSec = PlayerPrefs.GetInt("gameTimeSec", 0);
		isVIP = PlayerPrefs.GetInt("isVIP", 0) > 0;
		int[] flag = loadFlags("bitFlags");
		for (int i = 0; i < flag.Length && i < FLAG_COUNT; i++)
		{
			bitFlagArray[i] = flag[i];
		}
		flag = loadFlags("tutorFlags");
		for (int i = 0; i < flag.Length && i < FLAG_COUNT; i++)
		{
			tutorFlags[i] = flag[i] > 0;
		}
		foreach (int[] entry in loadEntries("chars"))
		{
			charAttribArray.Add(new CharAttrib { uid = entry[0].ToString(), charId = entry[1], level = entry[2] });
		}
		foreach (int[] entry in loadEntries("supporters"))
		{
			supporterAttribArray.Add(new SupporterAttrib { uid = entry[0].ToString(), supporterId = entry[1], level = entry[2] });
		}
		foreach (int[] entry in loadEntries("items"))
		{
			itemDataArray.Add(new InvItemData { uid = entry[0].ToString(), itemId = entry[1], qty = entry[2] });
		}
		_energyTime = _playTime = Time.realtimeSinceStartup;
		loadGameFinished = true;
	}

	private static int[] loadFlags(string key)
	{
		string value = PlayerPrefs.GetString(key, string.Empty);
		// An empty value is handled on its own because "".Split gives one empty string, which
		// int.Parse would reject.
		return value.Length > 0 ? System.Array.ConvertAll(value.Split(','), int.Parse) : new int[0];
	}

	private List<int[]> loadEntries(string key)
	{
		List<int[]> list = new List<int[]>();
		// RemoveEmptyEntries makes an empty saved list yield nothing. Each entry must hold at
		// least three parseable integers, or reading it throws.
		foreach (string entry in PlayerPrefs.GetString(key, string.Empty).Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
		{
			list.Add(System.Array.ConvertAll(entry.Split(':'), int.Parse));
			// new cards take uids past every loaded one
			_nextUID = System.Math.Max(_nextUID, list[list.Count - 1][0] + 1);
		}
		return list;
	}
}
