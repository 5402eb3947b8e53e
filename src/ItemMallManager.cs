/*
 * On a successful purchase, reloads the item mall into _itemmallDataList, lets OfflineManager
 * credit the product, then shows the amount in a popup. Failures show a fixed text. It relies on
 * OfflineManager.Instance and GUIPopupStateHandler.Instance, and its single instance survives
 * scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent object that credits store purchases made outside the top-up popup and says so.
/// </summary>
public class ItemMallManager : MonoBehaviour
{
	public enum AndroidPayMethod
	{
		PAY_NONE,
		PAY_CM,
	}

	private List<GameItemmallData.Data> _itemmallDataList;

	private static ItemMallManager _instance;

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

	public static ItemMallManager Instance
	{
		get
		{
			return _instance;
		}
	}

	public void callPurchaseSuccessful(string productIdentifier)
	{
		// loadItemmall calls back before returning, so the list is filled before the next line
		// reads it. Swapping the two lines would pass a stale or null list.
		OfflineManager.Instance.ResourceLoader.loadItemmall(loadItemmallResult);
		OfflineManager.Instance.purchaseResult(productIdentifier, _itemmallDataList, purchaseResult);
	}

	public void callPurchaseFailed(string result)
	{
		showPopup(TextResLang.get(GameConfig.TextResGroupEnum.LogMessage, 15));
	}

	private void loadItemmallResult(bool result, GameConnectionData itemmallData)
	{
		_itemmallDataList = ((GameItemmallData)itemmallData)._dataList;
	}

	private void purchaseResult(bool result, string productIdentifier, int doubleGain)
	{
		if (!result)
		{
			showPopup(TextResLang.get(GameConfig.TextResGroupEnum.Popup, 55));
			return;
		}
		GameItemmallData.Data data = _itemmallDataList.Find(d => d._productIdentifier == productIdentifier);
		// Shows cash when the entry adds any, and gold coin otherwise, doubled as the credit was:
		// 60 gold coin with double gain shows 120.
		bool isCash = data._addCash > 0;
		showPopup(string.Format(TextResLang.get(GameConfig.TextResGroupEnum.Popup, 51),
			TextResLang.get(GameConfig.TextResGroupEnum.Attribute, isCash ? 8 : 9), (isCash ? data._addCash : data._addGoldcoin) * (doubleGain > 0 ? 2 : 1)));
	}

	private void showPopup(string text)
	{
		GUIPopupStateHandler.Instance.addPopup(PopupInfo.Create(null, "itemMall", text, PopupType.MANUAL_CANCEL));
	}
}
