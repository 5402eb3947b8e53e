using System.Collections.Generic;

/// <summary>
/// The shop screen: buys item mall entries, such as the egg NGSTeam's egg payments pay for.
/// </summary>
public class GUIShangChengStateHandler : GUIStateHandler
{
	public class ItemmallSlot
	{
		public GameItemmallData.Data _itemmallData;
		public ItemCharSupporterInfo _itemCharSupporter;
		public bool _promotePrice;
	}

	/// <summary>
	/// What the screen was opened with: "chargeCash", "chargeGoldcoin" or "promote".
	/// </summary>
	public string _stringParam;

	private List<GameItemmallData.Data> _itemmallDataList;

	public override string getName()
	{
		return "ShangCheng";
	}

	public override void enterState(EnterStateParam param)
	{
		EnterStateStringParam stringParam = param as EnterStateStringParam;
		if (stringParam != null)
		{
			_stringParam = stringParam._stringParam;
		}
	}

	public ItemmallSlot getItemmallSlotFormItemmallId(string itemmallId)
	{
		if (_itemmallDataList == null)
		{
			OfflineManager.Instance.ResourceLoader.loadItemmall(loadItemmallResult);
		}
		ItemmallSlot itemmallSlot = new ItemmallSlot();
		itemmallSlot._itemmallData = _itemmallDataList.Find(data => data._id == itemmallId);
		itemmallSlot._promotePrice = _stringParam == "promote";
		return itemmallSlot;
	}

	public void buyItemmall(ItemmallSlot itemmallSlot, bool ignorePopupStep, bool payed)
	{
		buy(itemmallSlot, payed, 1);
	}

	public void buyItemmallEggCount(ItemmallSlot itemmallSlot, bool ignorePopupStep, bool payed)
	{
		buy(itemmallSlot, payed, 10);
	}

	private void loadItemmallResult(bool result, GameConnectionData itemmallData)
	{
		_itemmallDataList = ((GameItemmallData)itemmallData)._dataList;
	}

	/// <summary>
	/// Draws count times; the egg list shows what was granted once all came, and the first failure
	/// stops the draws with GUIPopUpSellHandler's failure text.
	/// </summary>
	private void buy(ItemmallSlot itemmallSlot, bool payed, int count)
	{
		GameItemmallData.Data data = itemmallSlot._itemmallData;
		List<ItemCharSupporterInfo> eggPool = data._eggPoolGroupId > 0 ? OfflineManager.Instance.ResourceLoader.loadEggPool(data._eggPoolGroupId) : null;
		bool bought = true;
		for (int i = 0; i < count && bought; i++)
		{
			OfflineManager.Instance._promotePrice = itemmallSlot._promotePrice;
			OfflineManager.Instance.buyItemmall(data._id, _itemmallDataList, eggPool, null, (result, statusCode, buyItemmallData) => {
				bought = result;
				if (result)
				{
					GUIPopupEggListStateHandler.Instance.buyItemmallResult(buyItemmallData, count);
				}
				else
				{
					GetComponent<GUIPopUpSellHandler>().buyItemmallResult(result, statusCode, buyItemmallData);
				}
			}, payed);
		}
	}
}
