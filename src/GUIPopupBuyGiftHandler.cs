/*
 * Offers one of two gift packs and reports the player's choice to a callback. CanDisplay and
 * CanPopup decide whether the offer may appear. Buy records the gift type and handler and
 * activates this handler's group, and the draw and button methods then use that type and handler.
 */
using UnityEngine;

public class GUIPopupBuyGiftHandler : GUIStateHandler
{
    /// <summary>
    /// Each value's number is also the texture index used when drawing.
    /// </summary>
    public enum GiftType
    {
        Gift1,
        Gift2,
    }
    
    private GiftType _giftType;
    private System.Action<bool> _handler;

    /// <summary>
    /// Static, so it stays set across instances once Gift2 has been offered through Buy.
    /// </summary>
    private static bool _displayedGift2;

    public GUIPopupBuyGiftHandler() : base()
    {
    }

    public override void init()
    {
    }
    
    public override string getName()
    {
        return "PopupBuyGift";
    }

    public override bool onButtonPressed(GUIMain.GUIComponentGroup componentGroup, int listItemIndex, GUIMain.GUIComponent component)
    {
        string groupName = componentGroup._groupName;
        string componentName = component._name;

        if (groupName == "popupBuyGiftTips")
        {
            if (componentName == "btnClose")
            {
                GUIMain.Instance.setNonFreezableComponentGroup(string.Empty);
                
                if(_handler != null)
                {
                    _handler(false);
                }
                return true;
            }
            else if (componentName == "btnBuy")
            {
                GUIMain.Instance.setNonFreezableComponentGroup(string.Empty);
                
                if(_handler != null)
                {
                    _handler(true);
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

        if (groupName == "popupBuyGiftTips")
        {
            if (componentName == "btnBuy")
            {
                GUI.DrawTexture(componentRect, component._texture2DList[(int)_giftType]);
                return true;
            }
            else if (componentName == "img")
            {
                GUI.DrawTexture(componentRect, component._texture2DList[(int)_giftType]);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Nothing is shown during tutor mode, and Gift2 additionally needs the first inventory bit
    /// flag to be 0.
    /// </summary>
    public bool CanDisplay(GiftType type)
    {
        if (GUITutorStateHandler.Instance != null && GUITutorStateHandler.Instance.inTutorMode())
        {
            return false;
        }
        switch (type)
        {
            case GiftType.Gift2:
                return Inventory.mainInstance.bitFlagArray[0] == 0;
        }
        return true;
    }
    
    /// <summary>
    /// Adds two checks to CanDisplay: with the EGAMEPAY method nothing pops up before 180 seconds
    /// of game time, and Gift2 pops up only if Buy has not yet offered it.
    /// </summary>
    public bool CanPopup(GiftType type)
    {
        if (!CanDisplay(type))
        {
            return false;
        }
        if(GameConfig.ngsPayMethod == GameConfig.NGSPayMethod.EGAMEPAY && Inventory.mainInstance.gameTimeSec < 180)
        {
            return false;
        }
        switch (type)
        {
            case GiftType.Gift2:
                return !_displayedGift2;
        }
        return true;
    }

    /// <summary>
    /// Checks only CanDisplay, so callers that need the time and once-only rules must call CanPopup
    /// first.
    /// </summary>
    public void Buy(GiftType type, System.Action<bool> handler)
    {
        if (!CanDisplay(type))
        {
            return;
        }
        if (type == GiftType.Gift2)
        {
            _displayedGift2 = true;
        }
        _giftType = type;
        _handler = handler;
        GUIMain.Instance.setNonFreezableComponentGroup(getName());
    }
}
