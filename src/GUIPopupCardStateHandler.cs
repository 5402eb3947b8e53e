/*
 * Shows a frozen popup with the front and back card of an item, character or supporter, optionally
 * with an equip icon group. A single instance is kept in a static field through Awake and
 * OnDestroy. display checks the info, optionally refreshes equip button icons, freezes the GUI and
 * stores the info that onDummyDrawComponent reads. Pressing close in the card background unfreezes
 * the GUI.
 */
using UnityEngine;

public class GUIPopupCardStateHandler : GUIStateHandler
{
    /// <summary>
    /// Holds the first instance to wake; later instances destroy their own game object, and the
    /// field is cleared when the held instance is destroyed.
    /// </summary>
    private static GUIPopupCardStateHandler _instance;

    private GUICharIconHandler _charIconHandler;
    private ItemCharSupporterInfo _itemCharSupporterInfo;

    private bool _displayEquipIcon;
    /// <summary>
    /// Looked up by name in init and drawn inside the eq group, the first for characters and the
    /// second for supporters.
    /// </summary>
    private GUIMain.GUIComponentGroup _equipTypeGroup;
    private GUIMain.GUIComponentGroup _equipSupporterGroup;
    
    public GUIPopupCardStateHandler() : base()
    {
    }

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

    public static GUIPopupCardStateHandler Instance
    {
        get
        {
            return _instance;
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Must run before drawing with equip icons, because the eq branch uses the groups cached here.
    /// </summary>
    public override void init()
    {
        _charIconHandler = attachComponentTo<GUICharIconHandler>(gameObject);

        _equipTypeGroup = GUIMain.Instance.getGUIComponentGroup("buZhengRadEquip");
        _equipSupporterGroup = GUIMain.Instance.getGUIComponentGroup("buZhengRadEquipSupporter");
    }
    
    public override string getName()
    {
        return "PopupCard";
    }

    /// <summary>
    /// Drawing reads _itemCharSupporterInfo without a null check, so display or
    /// setItemCharSupporterInfo must have stored one first. The front and back differ only in the
    /// boolean passed to the card drawer.
    /// </summary>
    public override bool onDummyDrawComponent(GUIMain.GUIComponentGroup componentGroup, int listItemIndex, GUIMain.GUIComponent component)
    {
        string groupName = componentGroup._groupName;
        string componentName = component._name;
        Rect componentRect = component._rect;

        if (groupName == "cardBg")
        {
            // The close component draws nothing here and still returns true.
            if (componentName == "close")
            {
                return true;
            }
        }
        else if (groupName == "cardPane")
        {
            if (componentName == "cardFront")
            {
                if (_itemCharSupporterInfo._isItem)
                {
                    _charIconHandler.drawItemCard(componentRect, _itemCharSupporterInfo.ItemData, true);
                }
                else if (_itemCharSupporterInfo._isChar)
                {
                    _charIconHandler.drawCharCard(componentRect, _itemCharSupporterInfo.CharAttrib, true, true);                        
                }
                else if (_itemCharSupporterInfo._isSupporter)
                {
                    _charIconHandler.drawSupporterCharCard(componentRect, _itemCharSupporterInfo.SupporterAttrib, true);                        
                }
                
                return true;
            }
            else if (componentName == "cardBack")
            {
                if (_itemCharSupporterInfo._isItem)
                {
                    _charIconHandler.drawItemCard(componentRect, _itemCharSupporterInfo.ItemData, false);
                }
                else if (_itemCharSupporterInfo._isChar)
                {
                    _charIconHandler.drawCharCard(componentRect, _itemCharSupporterInfo.CharAttrib, false, true);                        
                }
                else if (_itemCharSupporterInfo._isSupporter)
                {
                    _charIconHandler.drawSupporterCharCard(componentRect, _itemCharSupporterInfo.SupporterAttrib, false);                        
                }
                
                return true;
            }
        }
        else if (groupName == "eq")
        {
            // BeginGroup makes the cached group's contents draw relative to its rect, and each
            // BeginGroup is paired with EndGroup. The eq group returns true even when nothing is
            // drawn.
            if (_displayEquipIcon)
            {
                if (_itemCharSupporterInfo._isChar)
                {
                    GUI.BeginGroup(_equipTypeGroup._groupRect);
                    GUIMain.Instance.drawGUIComponentGroup(_equipTypeGroup);
                    GUI.EndGroup();
                }
                else if (_itemCharSupporterInfo._isSupporter)
                {
                    GUI.BeginGroup(_equipSupporterGroup._groupRect);
                    GUIMain.Instance.drawGUIComponentGroup(_equipSupporterGroup);
                    GUI.EndGroup();
                }
            }
            return true;
        }

        return false;
    }

    public override bool onButtonPressed(GUIMain.GUIComponentGroup componentGroup, int listItemIndex, GUIMain.GUIComponent component)
    {
        string groupName = componentGroup._groupName;
        string componentName = component._name;

        // Every component of cardBg returns true, but only close unfreezes the GUI.
        if (groupName == "cardBg")
        {
            if (componentName == "close")
            {
                GUIMain.Instance.setFreezeGUI(false);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Replaces the shown info without the checks, freezing or equip icon update that display
    /// performs.
    /// </summary>
    public void setItemCharSupporterInfo(ItemCharSupporterInfo itemCharSupporterInfo)
    {
        _itemCharSupporterInfo = itemCharSupporterInfo;
    }
    
    /// <summary>
    /// Null info, or info that canDisplayPopupCard rejects, leaves the popup untouched. The equip
    /// icon flag is stored first, and icons are refreshed through GUIBuZhengStateHandler only when
    /// it is set.
    /// </summary>
    public void display(ItemCharSupporterInfo itemCharSupporterInfo, bool displayEquipIcon = false)
    {
        if (itemCharSupporterInfo == null || !ItemCharSupporterInfo.canDisplayPopupCard(itemCharSupporterInfo))
        {
            return;
        }
        _displayEquipIcon = displayEquipIcon;
        if (_displayEquipIcon)
        {
            GUIBuZhengStateHandler guiBuZhengStateHandler = attachComponentTo<GUIBuZhengStateHandler>(gameObject);
            guiBuZhengStateHandler.updateEquipButtonIcon(itemCharSupporterInfo);
        }
        GUIMain.Instance.setNonFreezableComponentGroup(getName());
        GUIMain.Instance.setFreezeGUI(true);
        _itemCharSupporterInfo = itemCharSupporterInfo;
    }
}
