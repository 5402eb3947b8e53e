/*
 * Each non-null result adds one formatted line to _resultText. When _resultCount reaches the count
 * passed in, the lines go to GUIPopupStateHandler as one popup and both fields are reset. Names
 * come from the cards that Inventory.mainInstance holds under the uids the purchase filled in. The
 * first instance is kept and is reached through Instance.
 */
using System.Text;

/// <summary>
/// Collects the cards an egg purchase drew and lists them in one popup once all have come.
/// </summary>
public class GUIPopupEggListStateHandler : GUIStateHandler
{
	public delegate void BuyItemmallDelegate(GUIShangChengStateHandler.ItemmallSlot itemmallSlot);

	private StringBuilder _resultText = new StringBuilder();
	private int _resultCount;

	private static GUIPopupEggListStateHandler _instance;

	void Awake()
	{
		if (_instance != null)
		{
			Destroy(gameObject);
			return;
		}

		_instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	public static GUIPopupEggListStateHandler Instance
	{
		get
		{
			return _instance;
		}
	}

	/// <summary>
	/// One drawn result of count; null data only drops the results gathered so far.
	/// </summary>
	public void buyItemmallResult(GameBuyItemmallData buyItemmallData, int count)
	{
		if (buyItemmallData != null)
		{
			GameBuyItemmallData.Data data = buyItemmallData._data;
			_resultText.Append(_resultCount > 0 ? "\n" : string.Empty);
			_resultText.Append(string.Format(TextResLang.get(GameConfig.TextResGroupEnum.Popup, 51), grantedName(data), data._newQty));
			// Example with count 3: the first two results return here, and the third shows the
			// popup. A count of 1 or less shows the popup at once.
			if (++_resultCount < count)
			{
				return;
			}
			GUIPopupStateHandler.Instance.addPopup(PopupInfo.Create(null, "buyItemmall", _resultText.ToString(), PopupType.MANUAL_CANCEL));
		}
		_resultText.Length = 0;
		_resultCount = 0;
	}

	private static string grantedName(GameBuyItemmallData.Data data)
	{
		Inventory inventory = Inventory.mainInstance;
		// "0" marks no card of that kind. When all three uids are "0", the entry id is shown as
		// the name.
		if (data._newItemUID != "0")
		{
			return TextResLang.get(GameConfig.TextResGroupEnum.Item, inventory.getItemData(data._newItemUID).itemInfo.itemNameId);
		}
		if (data._newCharUID != "0")
		{
			return TextResLang.get(GameConfig.TextResGroupEnum.Char, inventory.getCharAttrib(data._newCharUID).charInfo.charUniqueNameId);
		}
		if (data._newSupporterUID != "0")
		{
			return TextResLang.get(GameConfig.TextResGroupEnum.Char, inventory.getSupporterAttrib(data._newSupporterUID).supporterInfo.charUniqueNameId);
		}
		return data._id;
	}
}
