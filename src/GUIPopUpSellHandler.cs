/*
 * Drives a two-mode purchase popup: mode 0 lists three addValue entries paid from the inventory
 * goldcoin balance, and mode 1 lists three shop entries paid through an external payment call.
 * initValue sets the mode and tier. reloadItemmall then loads the item mall, and its callback
 * stores _itemmallDataList and rebuilds _itemmallSlotList through changeMode. onDummyDrawComponent
 * draws the buyCoin or buyGold group from that slot list and forwards clicks to onButtonPressed,
 * which calls buyItemmall. Results return through buyItemmallResult for balance purchases, or
 * through purchasedResult and the validation callbacks for paid ones, and each path ends in a
 * popup message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class GUIPopUpSellHandler : GUIStateHandler
{
    /// <summary>
    /// Slots built by changeMode from _itemmallDataList; buttons and draw code index it by
    /// position, so its order decides which entry each button buys.
    /// </summary>
    private List<GUIShangChengStateHandler.ItemmallSlot> _itemmallSlotList;
    /// <summary>
    /// Full item mall list from the last successful load; it stays null until loadItemmallResult
    /// succeeds, and changeMode builds no slots while it is null.
    /// </summary>
    private List<GameItemmallData.Data> _itemmallDataList;
    /// <summary>
    /// Captured in init; chargeGoldcoin does nothing while it is null.
    /// </summary>
    private ItemMallManager _itemmallManager;
    /// <summary>
    /// Created on first use in buyItemmall and reused for later purchases, with its fields
    /// overwritten each time.
    /// </summary>
    private GameBuyItemmallCmd _buyItemmallCmd;
    /// <summary>
    /// Mode set by initValue: 0 builds the addValue list and buys against the coin balance, 1
    /// builds the shop list and goes through payment; any other value leaves the slot list empty.
    /// </summary>
    private int _state;
    /// <summary>
    /// Tier 0, 1 or 2 from initValue; it selects both the msg texture and the slot bought by
    /// btnBuy.
    /// </summary>
    private int _cashState;
    
    public GUIPopUpSellHandler() : base()
    {
    }

    public override string getName()
    {
        return "PopUpSell";
    }

    /// <summary>
    /// Must run before changeMode, which calls Clear on the list created here.
    /// </summary>
    public override void init()
    {
        _itemmallSlotList = new List<GUIShangChengStateHandler.ItemmallSlot>();
        _itemmallManager = ItemMallManager.Instance;
    }

    /// <summary>
    /// The parameter shadows the field, so the field is assigned through this. Example: _itemCoin
    /// 10000 falls in the second range and gives _cashState 1, and 28000 still gives 1 because that
    /// bound is inclusive. For zero or a negative value no branch matches, and _cashState keeps
    /// whatever it held before.
    /// </summary>
    public void initValue(int _state, int _itemCoin)
    {
        this._state = _state;

        if (_itemCoin > 0 && _itemCoin <= 5525)
        {
            _cashState = 0;
        }
        else if (_itemCoin > 5525 && _itemCoin <= 28000)
        {
            _cashState = 1;
        }
        else if (_itemCoin > 28000)
        {
            _cashState = 2;
        }
    }

    /// <summary>
    /// Passes loadItemmallResult as the callback that receives the loaded data.
    /// </summary>
    public void reloadItemmall()
    {
        OfflineManager.Instance.ResourceLoader.loadItemmall(loadItemmallResult);
    }
    
    /// <summary>
    /// On failure the previous list and slots are left as they were. On success the data is cast to
    /// GameItemmallData, so the loader must deliver that type, and the slots are rebuilt for the
    /// current _state.
    /// </summary>
    public void loadItemmallResult(bool result, GameConnectionData loadItemmallData)
    {
        if (result)
        {
            _itemmallDataList = ((GameItemmallData) loadItemmallData)._dataList;
            changeMode();
        }
    }

    /// <summary>
    /// Rebuilds the slot list from scratch, so calling it again after a mode change drops the old
    /// slots. Mode 0 keeps addValue entries with ids 5, 6 and 7 in the order they appear in the
    /// data; mode 1 keeps shop entries with ids 16, 17 and 20 and then sorts them.
    /// </summary>
    public void changeMode()
    {
        if (_itemmallDataList != null)
        {
            _itemmallSlotList.Clear();

            if (_state == 0)
            {
                foreach (GameItemmallData.Data data in _itemmallDataList)
                {
                    if (data._type == "addValue")
                    {
                        if (data._id == "5" || data._id == "6" || data._id == "7")
                        {
                            GUIShangChengStateHandler.ItemmallSlot itemmallSlot = new GUIShangChengStateHandler.ItemmallSlot();
                            itemmallSlot._itemmallData = data;
                            // Slots here wrap only item mall data, with no item, character or
                            // supporter attached.
                            itemmallSlot._itemCharSupporter = null;
                            _itemmallSlotList.Add(itemmallSlot);
                        }
                    }
                }
            }
            else if (_state == 1)
            {
                foreach (GameItemmallData.Data data in _itemmallDataList)
                {
                    if (data._type == "shop")
                    {
                        if (data._id == "16" || data._id == "17" || data._id == "20")
                        {
                            GUIShangChengStateHandler.ItemmallSlot itemmallSlot = new GUIShangChengStateHandler.ItemmallSlot();
                            itemmallSlot._itemmallData = data;
                            itemmallSlot._itemCharSupporter = null;
                            _itemmallSlotList.Add(itemmallSlot);
                        }
                    }
                }

                if (_itemmallSlotList.Count > 0)
                {
                    // Sorting only runs on a non-empty list, highest id first. The ids are parsed
                    // as integers, so each of these entries needs a numeric id.
                    _itemmallSlotList.Sort((x, y) => int.Parse(y._itemmallData._id).CompareTo(int.Parse(x._itemmallData._id)));
                }
            }
        }
    }

    /// <summary>
    /// Returns true for each button it handles and false for any other group or component.
    /// </summary>
    public override bool onButtonPressed(GUIMain.GUIComponentGroup componentGroup, int listItemIndex, GUIMain.GUIComponent component)
    {
        
        string groupName = componentGroup._groupName;
        string componentName = component._name;

        if (groupName == "buyCoin")
        {
            if (componentName == "btnExit")
            {
                // Closing only unfreezes the GUI; no field here is reset, so the slot list and
                // tier remain for the next open.
                GUIMain.Instance.setFreezeGUI(false);

                return true;
            }
            else if (componentName == "btnShop")
            {
                GUIMain.Instance.setFreezeGUI(false);

                // btnShop in both groups unfreezes the GUI and switches to the shop state handler
                // with a string parameter: chargeCash here, chargeGoldcoin in buyGold.
                GUIStateHandler guiShangChengStateHandler = attachComponentTo<GUIShangChengStateHandler>(gameObject);
                EnterStateStringParam enterStateParam = new EnterStateStringParam();
                enterStateParam._stringParam = "chargeCash";

                GUIMainEventHandler.Instance.updateState(guiShangChengStateHandler, enterStateParam);

                return true;
            }
            else if (componentName == "btnBuy")
            {
                // Picks the slot at the _cashState position, so the mode 0 list must hold at least
                // _cashState + 1 entries or the indexer throws. The promoted cost is used when the
                // slot is flagged for promotion.
                GUIShangChengStateHandler.ItemmallSlot itemmallSlot = _itemmallSlotList[_cashState];
                bool promotePrice = itemmallSlot._promotePrice;
                int goldcoin = promotePrice ? itemmallSlot._itemmallData._promoteCostGoldcoin : itemmallSlot._itemmallData._costGoldcoin;

                // Buys only with a positive balance that covers the cost. For example, a balance
                // of 50 against a cost of 60 falls through to ShowPopUpSellPage with 1 and 0
                // instead.
                if ((Inventory.mainInstance.goldcoin > 0) && (Inventory.mainInstance.goldcoin >= goldcoin))
                {
                    buyItemmall(itemmallSlot);
                }
                else
                {
                    GUIMainEventHandler.Instance.ShowPopUpSellPage(1, 0);
                }

                return true;
            }
        }
        else if (groupName == "buyGold")
        {
            if (componentName == "btnExit")
            {
                GUIMain.Instance.setFreezeGUI(false);

                return true;
            }
            else if (componentName == "btnShop")
            {
                GUIMain.Instance.setFreezeGUI(false);

                GUIStateHandler guiShangChengStateHandler = attachComponentTo<GUIShangChengStateHandler>(gameObject);
                EnterStateStringParam enterStateParam = new EnterStateStringParam();
                enterStateParam._stringParam = "chargeGoldcoin";

                GUIMainEventHandler.Instance.updateState(guiShangChengStateHandler, enterStateParam);

                return true;
            }
            else if (componentName == "btn1" || componentName == "btn2" || componentName == "btn3")
            {
                // Maps the button name to a slot position: btn2 strips to 2 and becomes index 1.
                // In mode 1 the list is sorted by descending id, so btn1 buys id 20 when all three
                // entries are present. Unlike the draw code, there is no count check here.
                GUIShangChengStateHandler.ItemmallSlot itemmallSlot = _itemmallSlotList[int.Parse(componentName.Replace("btn", string.Empty)) - 1];
 
                buyItemmall(itemmallSlot);

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Draws every component of the two groups itself and returns true for both; other groups
    /// return false.
    /// </summary>
    public override bool onDummyDrawComponent(GUIMain.GUIComponentGroup componentGroup, int listItemIndex, GUIMain.GUIComponent component)
    {
        string groupName = componentGroup._groupName;
        string componentName = component._name;
        Rect componentRect = component._rect;

        if (groupName == "buyCoin")
        {
            if (componentName == "msg")
            {
                // The msg component needs one texture per tier, indexed by _cashState.
                GUI.DrawTexture(componentRect, component._texture2DList[_cashState]);
            }
            else if (componentName == "btnBuy")
            {
                // Buttons use texture 0 as the normal background and texture 1 as the pressed one
                // on the style from getGUIStyle, and a click reported by GUI.Button is forwarded
                // to GUIMain.onButtonPressed.
                GUIStyle guiStyle = GUIMain.Instance.getGUIStyle();
                guiStyle.normal.background = component._texture2DList[0];
                guiStyle.active.background = component._texture2DList[1];

                if (GUI.Button(componentRect, string.Empty, guiStyle))
                {
                    GUIMain.Instance.onButtonPressed(componentGroup, listItemIndex, component);
                }
            }
            else if (componentName == "btnExit" || componentName == "btnShop")
            {
                GUIStyle guiStyle = GUIMain.Instance.getGUIStyle();
                guiStyle.normal.background = component._texture2DList[0];
                guiStyle.active.background = component._texture2DList[1];

                if (GUI.Button(componentRect, string.Empty, guiStyle))
                {
                    GUIMain.Instance.onButtonPressed(componentGroup, listItemIndex, component);
                }
            }
            else
            {
                GUI.DrawTexture(componentRect, component._texture2DList[0]);
            }

            return true;
        }
        else if (groupName == "buyGold")
        {
            
            if (componentName == "double1" || componentName == "double2" || componentName == "double3" || componentName == "box1" || componentName == "box2" || componentName == "box3")
            {
                // Both name families map to a slot: box3 and double3 each become index 2.
                // Positions past the end of the slot list draw nothing, so fewer than three loaded
                // entries leave empty places.
                int index = int.Parse(componentName.Replace("box", string.Empty).Replace("double", string.Empty)) - 1;
                if (index + 1 > _itemmallSlotList.Count)
                {
                    return true;
                }

                GUIShangChengStateHandler.ItemmallSlot itemmallSlot = _itemmallSlotList[index];
                // A box draws texture 1 when its entry has double gain enabled and texture 0
                // otherwise; the double overlay is drawn only for entries with double gain.
                if (componentName.IndexOf("box") != -1)
                {
                    if (itemmallSlot._itemmallData._enableDoubleGain > 0)
                    {  
                        GUI.DrawTexture(componentRect, component._texture2DList[1]);
                    }
                    else
                    {
                        GUI.DrawTexture(componentRect, component._texture2DList[0]);
                    }
                }
                else
                {
                    if (itemmallSlot._itemmallData._enableDoubleGain > 0)
                    {
                        GUI.DrawTexture(componentRect, component._texture2DList[0]);
                    }
                }
                
            }
            else if (componentName == "btnExit" || componentName == "btnShop")
            {
                GUIStyle guiStyle = GUIMain.Instance.getGUIStyle();
                guiStyle.normal.background = component._texture2DList[0];
                guiStyle.active.background = component._texture2DList[1];

                if (GUI.Button(componentRect, string.Empty, guiStyle))
                {
                    GUIMain.Instance.onButtonPressed(componentGroup, listItemIndex, component);
                }
            }
            else
            {
                GUI.DrawTexture(componentRect, component._texture2DList[0]);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Mode 1 goes through payment, and only when GameConfig.EnableChargeGoldcoin is set. Mode 0
    /// fills the shared command and calls OfflineManager.buyItemmall with buyItemmallResult as the
    /// callback. With ignorePopupStep true in mode 0, the command is filled but no purchase call is
    /// made.
    /// </summary>
    public void buyItemmall(GUIShangChengStateHandler.ItemmallSlot itemmallSlot, bool ignorePopupStep = false)
    {
        if (_state == 1)
        {
            if (GameConfig.EnableChargeGoldcoin)
            {
                chargeGoldcoin(itemmallSlot);
            }
        }
        else if (_state == 0)
        {
            string itemmallId =  itemmallSlot._itemmallData._id;
            bool promotePrice = itemmallSlot._promotePrice;
        
            if (_buyItemmallCmd == null)
            {
                _buyItemmallCmd = new GameBuyItemmallCmd();
            }
            _buyItemmallCmd._itemmallId = itemmallId;
            _buyItemmallCmd._promotePrice = promotePrice ? 1 : 0;
            
            if (!ignorePopupStep)
            {
                OfflineManager.Instance.buyItemmall(_buyItemmallCmd._itemmallId, _itemmallDataList, null, null, buyItemmallResult, false);
            }
        }
    }

    /// <summary>
    /// Starts payment on a component found by scene object name, passing the callback name
    /// OnPopUpPayed and the slot's product identifier, name and pay cost. GameObject.Find returns
    /// null when no object has that name, so that object must be in the scene.
    /// </summary>
    private void chargeGoldcoin(GUIShangChengStateHandler.ItemmallSlot itemmallSlot)
    {
        if (_itemmallManager == null)
        {
            return;
        }

        GameObject.Find("NGSTeamObject").GetComponent<NGSTeam>().CallPaymentWithDetail("OnPopUpPayed", itemmallSlot._itemmallData._productIdentifier, itemmallSlot._itemmallData._name, itemmallSlot._itemmallData._costPay);
    }

    /// <summary>
    /// Called with the identifier of a completed payment; passes it and the loaded data list to
    /// OfflineManager.purchaseResult together with validateItemmallResult as the callback.
    /// </summary>
    public void purchasedResult(string productIdentifier)
    {
        OfflineManager.Instance.purchaseResult(productIdentifier, _itemmallDataList, validateItemmallResult);
    }

    private void validateItemmallResult(bool result, string productIdentifier, int doubleGain)
    {
        // Forwards with -1 for both goldcoin and cash.
        popupValidateOrderProductResult(result, productIdentifier, doubleGain, -1, -1);
    }

    /// <summary>
    /// On success, searches the slot list from the end for the entry with this product identifier
    /// and stops at the first match. The gain is doubled when doubleGain is positive: _addGoldcoin
    /// 150 with doubleGain 1 shows 300. If an entry adds both coin and cash, the cash text replaces
    /// the coin text. When no slot matches, info stays null and no popup appears; a failed result
    /// shows message 55.
    /// </summary>
    private void popupValidateOrderProductResult(bool result, string productIdentifier, int doubleGain, int goldcoin, int cash)
    {
        string info = null;
        if (result)
        {
            int itemmallSlotListCount = _itemmallSlotList.Count;
            for (int index = itemmallSlotListCount - 1; index >= 0; index--)
            {
                GameItemmallData.Data data = _itemmallSlotList[index]._itemmallData;
                if (data._productIdentifier == productIdentifier)
                {
                    if (data._addGoldcoin > 0)
                    {
                        info = string.Format(TextResLang.get(GameConfig.TextResGroupEnum.Popup, 51),
                            TextResLang.get(GameConfig.TextResGroupEnum.Attribute, 9), data._addGoldcoin * (doubleGain > 0 ? 2 : 1));
                    }
                    if (data._addCash > 0)
                    {
                        info = string.Format(TextResLang.get(GameConfig.TextResGroupEnum.Popup, 51),
                            TextResLang.get(GameConfig.TextResGroupEnum.Attribute, 8), data._addCash * (doubleGain > 0 ? 2 : 1));
                    }
                    break;
                }
            }
        }
        else
        {
            info = TextResLang.get(GameConfig.TextResGroupEnum.Popup, 55);
        }
        if (info != null)
        {
            PopupInfo popupInfo = PopupInfo.Create(null,
                                                        "validateItemmall",
                                                        info,
                                                        PopupType.MANUAL_CANCEL,
                                                        PopupButtonType.OK,
                                                        PopupButtonType.NONE,
                                                        1.0f);

            GUIPopupStateHandler.Instance.addPopup(popupInfo);
        }
    }

    /// <summary>
    /// On success, builds one line per received item, character and supporter, then one per gain of
    /// the purchased entry; count puts a newline before every line except the first. A UID of "0"
    /// means nothing of that kind was received.
    /// </summary>
    public void buyItemmallResult(bool result, string statusCode, GameBuyItemmallData buyItemmallData)
    {
        StringBuilder ret = new StringBuilder();
        if (result)
        {
            string id = buyItemmallData._data._id;
            int count = 0;
            Inventory inventory = Inventory.mainInstance;
            if (buyItemmallData._data._newItemUID != "0")
            {
                InvItemData itemData = inventory.getItemData(buyItemmallData._data._newItemUID);
                if (itemData != null)
                {
                    ret.Append(count++ > 0 ? "\n" : string.Empty);
                    ret.Append(string.Format(TextResLang.get(GameConfig.TextResGroupEnum.Popup, 51),
                    TextResLang.get(GameConfig.TextResGroupEnum.Item, itemData.itemInfo.itemNameId), buyItemmallData._data._newQty));
                }
            }
            if (buyItemmallData._data._newCharUID != "0")
            {
                CharAttrib charAttrib = inventory.getCharAttrib(buyItemmallData._data._newCharUID);
                if (charAttrib != null)
                {
                    ret.Append(count++ > 0 ? "\n" : string.Empty);
                    ret.Append(string.Format(TextResLang.get(GameConfig.TextResGroupEnum.Popup, 51),
                    TextResLang.get(GameConfig.TextResGroupEnum.Char, charAttrib.charInfo.charUniqueNameId), buyItemmallData._data._newQty));
                }
            }
            if (buyItemmallData._data._newSupporterUID != "0")
            {
                SupporterAttrib supporterAttrib = inventory.getSupporterAttrib(buyItemmallData._data._newSupporterUID);
                if (supporterAttrib != null)
                {
                    ret.Append(count++ > 0 ? "\n" : string.Empty);
                    ret.Append(string.Format(TextResLang.get(GameConfig.TextResGroupEnum.Popup, 51),
                    TextResLang.get(GameConfig.TextResGroupEnum.Char, supporterAttrib.supporterInfo.charUniqueNameId), buyItemmallData._data._newQty));
                }
            }
            bool isBuyEgg = false;
            bool isRandomGift = false;
            Debug.Log(ret);
            // Looks up the bought entry by id in the full data list, not the slot list, and stops
            // at the first match.
            foreach (GameItemmallData.Data data in _itemmallDataList)
            {

                if (data._id == id)
                {
                    if (data._eggPoolGroupId > 0)
                    {
                        isBuyEgg = true;
                    }
                    if (data._boxGroupId > 0)
                    {
                        isRandomGift = true;
                    }
                    if (data._addBattleEnergy > 0)
                    {
                        ret.Append(count++ > 0 ? "\n" : string.Empty);
                        ret.Append(TextResLang.get(GameConfig.TextResGroupEnum.Popup, 52));
                    }
                    if (data._addVersusEnergy > 0)
                    {
                        ret.Append(count++ > 0 ? "\n" : string.Empty);
                        ret.Append(TextResLang.get(GameConfig.TextResGroupEnum.Popup, 53));
                    }
                    if (data._addCash > 0)
                    {
                        ret.Append(count++ > 0 ? "\n" : string.Empty);
                        ret.Append(string.Format(TextResLang.get(GameConfig.TextResGroupEnum.Popup, 51),
                        TextResLang.get(GameConfig.TextResGroupEnum.Attribute, 8), data._addCash));
                    }
                    if (data._addGoldcoin > 0)
                    {
                        ret.Append(count++ > 0 ? "\n" : string.Empty);
                        ret.Append(string.Format(TextResLang.get(GameConfig.TextResGroupEnum.Popup, 51),
                        TextResLang.get(GameConfig.TextResGroupEnum.Attribute, 9), data._addGoldcoin));
                    }
                    if (data._addInvSize > 0)
                    {
                        ret.Append(count++ > 0 ? "\n" : string.Empty);
                        ret.Append(string.Format(TextResLang.get(GameConfig.TextResGroupEnum.Popup, 51),
                        TextResLang.get(GameConfig.TextResGroupEnum.Attribute, 12), data._addInvSize));
                    }
                    break;
                }
            }
            // Purchases whose entry has an egg pool or a box group produce no summary popup here.
            if ((!isBuyEgg) && (!isRandomGift))
            {
                PopupInfo popupInfo = PopupInfo.Create(null,
                                                            "buyItemmall",
                                                            ret.ToString(),
                                                            PopupType.MANUAL_CANCEL,
                                                            PopupButtonType.OK,
                                                            PopupButtonType.NONE,
                                                            1.0f);

                GUIPopupStateHandler.Instance.addPopup(popupInfo);
            }
        }
        else
        {
            // On failure the egg list handler is told first, then a popup shows a message chosen
            // by status code: -7, -8 and -9 map to messages 61, 147 and 149, and any other code to
            // 131.
            GUIPopupEggListStateHandler.Instance.buyItemmallResult(null, 1);
            int messageId = 131;
            if (statusCode == "-7")
            {
                messageId = 61;
            }
            else if (statusCode == "-8")
            {
                messageId = 147;
            }
            else if (statusCode == "-9")
            {
                messageId = 149;
            }
            ret.Append(TextResLang.get(GameConfig.TextResGroupEnum.Popup, messageId));

            PopupInfo popupInfo = PopupInfo.Create(null,
                                                        "buyItemmall",
                                                         ret.ToString(),
                                                        PopupType.MANUAL_CANCEL,
                                                        PopupButtonType.OK,
                                                        PopupButtonType.NONE,
                                                        1.0f);

            GUIPopupStateHandler.Instance.addPopup(popupInfo);
        }
    }
}
