/*
 * Defines the parameter types passed into a state's enterState, and the base state handler used
 * across the GUI. A GUIStateHandler is both a state and the holder of a current sub-state. Button,
 * list and dummy-draw events are offered to _curStateHandler, which may forward them again to its
 * own current state. updateState swaps the state: it leaves the old one, shows the component group
 * named by the new one's getName, and then enters the new one. attachComponentTo fetches or
 * creates handler components on a GameObject and initialises the new ones.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Empty base type; each subclass carries the data one particular state needs. enterState receives
/// null when no parameter is given.
/// </summary>
public abstract class EnterStateParam { }

public class EnterStateStringParam : EnterStateParam 
{
	public string _stringParam;
}


public class EnterStateInvItemDataParam : EnterStateParam
{
	public InvItemData _invItemData;
}

public class EnterStateCharAttribParam : EnterStateParam
{
	public CharAttrib _charAttrib;
}

public class EnterStateSupporterAttribParam : EnterStateParam
{
	public SupporterAttrib _supporterAttrib;
}

public class EnterStateItemCharSupporterInfoParam : EnterStateParam
{
	public ItemCharSupporterInfo _itemCharSupporterInfo;
}

public class EnterStateZhuangBeiParam : EnterStateParam
{
	public ItemCharSupporterInfo _selectedItemCharSupporterInfo;
	public string _action;
}

public class EnterStateFilterQiangFaParam : EnterStateParam
{
	public string _stringParam;

	public bool _isFilterUpQuality = false;
   public bool _isFilterUpLevel = false;
   public bool _isFilterXiangQian = false;
   public bool _isFilterBaoZhu = false;
    
   public InvItemSubClass _isFilterApplyItemSubClass;
}

public class EnterStateJiSiParam : EnterStateParam
{
	public bool _filterByUpQuality = false;
	public bool _filterByEmbed = false;
	public List<ItemCharSupporterInfo> _jiSiSelectedList;
	public int _requireJiSiCardCount = 0;
	public ItemCharSupporterInfo _itemCharSupporterInfo;
}

public class EnterFromGUIStateParam : EnterStateParam
{
	public GUIStateHandler _stateHandler;
}

public class EnterStateEggPoolListParam : EnterStateParam
{
	public string _backToStateHandler;
	public GUIShangChengStateHandler.ItemmallSlot _itemmallSlot;
	public List<ItemCharSupporterInfo> _eggPoolList;
	public GameConnectionEvent.OnBuyItemmallDelegate _buyItemmallResultCallBack = null;
	public GUIPopupEggListStateHandler.BuyItemmallDelegate _buyItemmallDegate = null;
}

public class EnterStateBoxGroupListParam : EnterStateParam
{
	public string _backToStateHandler;
	public GUIShangChengStateHandler.ItemmallSlot _itemmallSlot;
	public List<ItemCharSupporterInfo> _boxGroupList;
	public GameConnectionEvent.OnBuyItemmallDelegate _buyItemmallResultCallBack = null;
	public GUIPopupEggListStateHandler.BuyItemmallDelegate _buyItemmallDegate = null;
}

public class GUIStateHandler : MonoBehaviour {

	
	protected GUIStateHandler _curStateHandler = null;
	
	public GUIStateHandler CurStateHandler
	{
		get { return _curStateHandler; } 
	}
	
	public virtual void init() {}

	public virtual string getName()
	{
		return "Default";
	}

	public virtual void enterState(EnterStateParam param) {}

	public virtual void leaveState() {}
	
	public virtual bool onButtonPressed(GUIMain.GUIComponentGroup componentGroup, int listItemIndex, GUIMain.GUIComponent component)
	{
		// This is the default for all three event hooks: with no current state, or when that state
		// declines, the event is reported as unhandled.
		if(_curStateHandler != null)
		{
			if(_curStateHandler.onButtonPressed(componentGroup, listItemIndex, component))
			{
				return true;
			}
		}
		return false;
	}
	
	public virtual bool onListItemPressed(GUIMain.GUIComponentGroup componentGroup, int listItemIndex, GUIMain.GUIComponent component)
	{
		if(_curStateHandler != null)
		{
			if(_curStateHandler.onListItemPressed(componentGroup, listItemIndex, component))
			{
				return true;
			}
		}
		return false;
	}
	
	public virtual bool onDummyDrawComponent(GUIMain.GUIComponentGroup componentGroup, int listItemIndex, GUIMain.GUIComponent component)
	{
		if(_curStateHandler != null)
		{
			if(_curStateHandler.onDummyDrawComponent(componentGroup, listItemIndex, component))
			{
				return true;
			}
		}
		return false;
	}
	
	public virtual void updateState(GUIStateHandler stateHandler, EnterStateParam param = null) 
	{
		// A null target is ignored and the current state stays as it is. Passing the current
		// handler again runs its leaveState and then its enterState.
		if(stateHandler == null)
		{
			return;
		}
		
		if(_curStateHandler != null)
		{
			_curStateHandler.leaveState();
		}
		
		// The field is set before enterState, so any updateState triggered during entry leaves
		// this new state rather than the old one.
		_curStateHandler = stateHandler;
		GUIMain.Instance.setVisibleComponentGroup(_curStateHandler.getName());		
		_curStateHandler.enterState(param);
	}
	
	public void initGUIStateHandler()
	{
		GUIStateHandler[] stateHandler = GetComponentsInChildren<GUIStateHandler>();
		// GetComponentsInChildren also returns handlers on this object itself, so this handler's
		// own init runs too. Handlers are initialised from the last one found to the first.
		for(int i = stateHandler.Length - 1; i >= 0; --i)
		{
			stateHandler[i].init();			
		}
	}

	public static T attachComponentTo<T>(GameObject gameObject) where T : Component
	{
		if(gameObject != null)
		{
			T component = gameObject.GetComponent<T>();
			// An existing component is returned as is, without calling init again, so this method
			// initialises each handler only once.
			if(component != null)
			{
				return component;
			}
			
			component = gameObject.AddComponent<T>();
			if(component is GUIStateHandler stateHandler)
			{
				stateHandler.init();
			}
			return component;
		}
		// A null GameObject yields null, which updateState then ignores.
		return null;
	}
}
