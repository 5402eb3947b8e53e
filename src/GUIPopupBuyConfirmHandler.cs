/*
 * Shows a purchase confirmation for a fixed product table and reports the player's choice through
 * a callback. Buy looks up the product, formats the tips text and makes this handler's group the
 * non-freezable one. onDummyDrawComponent draws that text, and onButtonPressed clears the group
 * and calls the handler with true for btn1 or false for btn3.
 */
using System;
using UnityEngine;

public class GUIPopupBuyConfirmHandler : GUIStateHandler
{
    /// <summary>
    /// Each value's position selects a record in ProductInfoArray, so values and records must stay
    /// in the same order.
    /// </summary>
    public enum ProductType
    {
        Goldcoin1,
        Goldcoin2,
        Goldcoin3,
        Goldcoin4,
        Goldcoin5,
        Revive,
        Vip,
        Egg10,
        Gift1,
        Gift2,
        Goldcoin5_2,
    };
    
    /// <summary>
    /// Flat table of three-string records: a product identifier, then two display strings used as
    /// arguments of the tips text.
    /// </summary>
    public string[] ProductInfoArray = new string[]
    {
        "com.albelix.threekingdom.chs.goldcoin1", "2元", "25元宝",
        "com.albelix.threekingdom.chs.goldcoin25", "8元", "100元宝",
        "com.albelix.threekingdom.chs.goldcoin100", "10元", "150元宝",
        "com.albelix.threekingdom.chs.goldcoin150", "15元", "250元宝",
        "com.albelix.threekingdom.chs.goldcoin250", "30元", "500元宝",
        "threekingdom.offline.replay.2coins", "2元", "复活",
        "threekingdom.offline.vip1.6coins", "20元", "VIP",
        "threekingdom.offline.itmmalleggcount2004.2coins", "1元", "优惠扭蛋x10",
        "threekingdom.offline.gift1", "1元", "特惠礼包",
        "threekingdom.offline.gift2", "20元", "战神礼包",
        "com.albelix.threekingdom.chs.goldcoin350", "20元", "350元宝",
    };

    private const int RECORD_LEN = 3;

    private object _dataObject;
    private string _tips;
    private Action<bool> _handler;
    
    public GUIPopupBuyConfirmHandler() : base()
    {
    }

    public override void init()
    {
    }

    public override string getName()
    {
        return "PopupBuyConfirm";
    }

    public override bool onButtonPressed(GUIMain.GUIComponentGroup componentGroup, int listItemIndex, GUIMain.GUIComponent component)
    {
        string groupName = componentGroup._groupName;
        string componentName = component._name;

        if (groupName == "popupBuyTips")
        {
            // Both buttons clear the non-freezable group before the callback runs, and the group
            // is cleared even when no handler was stored.
            if (componentName == "btn1")
            {
                GUIMain.Instance.setNonFreezableComponentGroup(string.Empty);
                if(_handler != null)
                {
                    _handler(true);
                }
                return true;
            }
            else if (componentName == "btn3")
            {
                GUIMain.Instance.setNonFreezableComponentGroup(string.Empty);
                if(_handler != null)
                {
                    _handler(false);
                }
                return true;
            }
        }

        return false;
    }

    public override bool onDummyDrawComponent(GUIMain.GUIComponentGroup componentGroup, int listItemIndex, GUIMain.GUIComponent component)
    {
        string groupName = componentGroup._groupName;
        string componentName = component._name;
        Rect componentRect = component._rect;

        if (groupName == "popupBuyTips")
        {
            if (componentName == "tips")
            {
                GUI.Label(componentRect, _tips);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Example: Revive has value 5, so its identifier is at index 15.
    /// </summary>
    public void Buy(ProductType type, object dataObject, Action<bool> handler)
    {
        int i = (int)type;
        Buy(ProductInfoArray[i * RECORD_LEN], dataObject, handler);
    }

    /// <summary>
    /// Scans identifiers in steps of RECORD_LEN. An identifier that is not in the table logs an
    /// error and returns with the previous handler and group left unchanged; a match stores the
    /// callback and data object before activating the group.
    /// </summary>
    public void Buy(string productIdentifier, object dataObject, Action<bool> handler)
    {
        _tips = null;
        for (int i = 0; i < ProductInfoArray.Length; i+=RECORD_LEN)
        {
            if (productIdentifier == ProductInfoArray[i])
            {
                _tips = string.Format(TextResLang.get(GameConfig.TextResGroupEnum.Extra, 100), ProductInfoArray[i + 1], ProductInfoArray[i + 2]);
                break;
            }
        }

        if (_tips == null)
        {
            Debug.LogError(productIdentifier);
            return;
        }

        _dataObject = dataObject;
        _handler = handler;
        GUIMain.Instance.setNonFreezableComponentGroup(getName());
    }
}
