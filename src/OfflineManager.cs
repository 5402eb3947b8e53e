/*
 * Writes purchase results straight into Inventory.mainInstance, saves after each change and
 * reports through the caller's callback, so the Inventory object must already exist. Item mall
 * entries arrive from the caller as a list. Egg pools come from the ResourceLoader this object
 * owns, which ItemMallManager reaches through the ResourceLoader property.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent object that plays the game server offline: item mall purchases and store credits.
/// </summary>
public class OfflineManager : MonoBehaviour
{
	/// <summary>
	/// Set by a caller whose slot has the promote price; buyItemmall reads and clears it.
	/// </summary>
	public bool _promotePrice;

	private ResourceLoader _resourceLoader = new ResourceLoader();

	private static OfflineManager _instance;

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

	public static OfflineManager Instance
	{
		get
		{
			return _instance;
		}
	}

	public ResourceLoader ResourceLoader
	{
		get
		{
			return _resourceLoader;
		}
	}

	/// <summary>
	/// Unless payed, spends the entry's gold coin ("-7" when short); "-1" for an unknown id.
	/// </summary>
	public void buyItemmall(string itemmallId, List<GameItemmallData.Data> dataList, List<ItemCharSupporterInfo> eggPool, List<ItemCharSupporterInfo> boxGroup, GameConnectionEvent.OnBuyItemmallDelegate callback, bool payed)
	{
		// Read and cleared first, so the promote flag covers this one call only, even when the
		// call ends early on an unknown id or too little coin.
		bool promote = _promotePrice;
		_promotePrice = false;
		GameItemmallData.Data data = dataList.Find(d => d._id == itemmallId);
		if (data == null)
		{
			callback(false, "-1", null);
			return;
		}
		Inventory inventory = Inventory.mainInstance;
		if (!payed)
		{
			// Example: a cost of 100 and a promote price of 80 charge 80 only when the flag is
			// set. A promote price of 0 keeps the cost at 100.
			int cost = promote && data._promoteCostGoldcoin > 0 ? data._promoteCostGoldcoin : data._costGoldcoin;
			// Exactly enough coin passes. On failure nothing is taken or saved, and the callback
			// gets null data.
			if (inventory.goldcoin < cost)
			{
				callback(false, "-7", null);
				return;
			}
			inventory.goldcoin -= cost;
		}
		GameBuyItemmallData buyItemmallData = new GameBuyItemmallData();
		buyItemmallData._data._id = itemmallId;
		inventory.addQuantityResource(Inventory.QuantityResourceEnum.GOLDCOIN, data._addGoldcoin);
		inventory.addQuantityResource(Inventory.QuantityResourceEnum.CASH, data._addCash);
		if (data._addBattleEnergy > 0)
		{
			// Capped at the max: 25 plus 10 gives 30.
			inventory.battleEnergy = System.Math.Min(inventory.battleEnergy + data._addBattleEnergy, inventory.BattleEnergyMax);
		}
		if (data._eggPoolGroupId > 0)
		{
			// The pool must not be empty: Random.Range(0, 0) returns 0, and pool[0] then throws.
			List<ItemCharSupporterInfo> pool = eggPool ?? _resourceLoader.loadEggPool(data._eggPoolGroupId);
			ItemCharSupporterInfo egg = pool[Random.Range(0, pool.Count)];
			if (egg._isItem)
			{
				buyItemmallData._data._newItemUID = inventory.addItem(egg.ItemData.itemId, egg.ItemData.qty);
				buyItemmallData._data._newQty = egg.ItemData.qty;
			}
			else if (egg._isChar)
			{
				buyItemmallData._data._newCharUID = inventory.addChar(egg.CharAttrib.charId, egg.CharAttrib.level);
			}
			else
			{
				buyItemmallData._data._newSupporterUID = inventory.addSupporter(egg.SupporterAttrib.supporterId, egg.SupporterAttrib.level);
			}
		}
		// One save after every change; "0" marks success for the callback.
		inventory.saveGame();
		callback(true, "0", buyItemmallData);
	}

	/// <summary>
	/// Credits a paid store product, twice over for a double-gain entry.
	/// </summary>
	public void purchaseResult(string productIdentifier, List<GameItemmallData.Data> dataList, System.Action<bool, string, int> callback)
	{
		// Only "shop" entries match. An unknown product reports false with a double gain of 0.
		GameItemmallData.Data data = dataList.Find(d => d._type == "shop" && d._productIdentifier == productIdentifier);
		if (data == null)
		{
			callback(false, productIdentifier, 0);
			return;
		}
		// Example: an entry adding 60 gold coin with double gain on credits 120.
		int gain = data._enableDoubleGain > 0 ? 2 : 1;
		Inventory inventory = Inventory.mainInstance;
		inventory.addQuantityResource(Inventory.QuantityResourceEnum.GOLDCOIN, data._addGoldcoin * gain);
		inventory.addQuantityResource(Inventory.QuantityResourceEnum.CASH, data._addCash * gain);
		inventory.saveGame();
		// The raw flag goes back so that the caller can double what it shows, as ItemMallManager
		// does.
		callback(true, productIdentifier, data._enableDoubleGain);
	}

	public bool payVIP()
	{
		Inventory inventory = Inventory.mainInstance;
		if (inventory.isVIP)
		{
			return false;
		}
		inventory.isVIP = true;
		inventory.saveGame();
		return true;
	}

	/// <summary>
	/// Unknown kinds return "0", which grantedName reads as no card. qty counts only for items, and
	/// level only for chars and supporters.
	/// </summary>
	public string addItemCharSupporter(string kind, int id, int level, int qty)
	{
		Inventory inventory = Inventory.mainInstance;
		if (kind == "item")
		{
			return inventory.addItem(id, qty);
		}
		if (kind == "char")
		{
			return inventory.addChar(id, level);
		}
		return kind == "supporter" ? inventory.addSupporter(id, level) : "0";
	}
}
