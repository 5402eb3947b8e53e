/*
 * Drives the main game screen. On Start it attaches the menu, character info, popup, gift, tutor,
 * sell and connection handlers as components on the same game object, enters the main state, and
 * then may jump to a screen named by a static default-state string. GUI input and dummy-draw
 * callbacks are offered to these sub-handlers in a fixed order, and the first one that returns
 * true stops the chain, so that order sets priority. Each frame it handles Escape and regenerates
 * energy, and when online it asks the server for a message flag once a minute. It keeps a single
 * live instance and opens the sell popup when asked.
 */
using UnityEngine;
using static GUIMain;
using NgSdk;


/// <summary>
/// Acts both as a GUI state handler and as the receiver of popup button results; the
/// exit-confirmation popup built in Update names this object as its handler.
/// </summary>
public class GUIMainEventHandler : GUIStateHandler, PopupHandler {
	
	public CardMenu _carMenu;
	
	public GuiTextureFont _defaultFont;
	/// <summary>
	/// Searched by getGUITextureFont, which matches each entry's _fontName.
	/// </summary>
	public GUIFontInfo[] _guiFontList;
	
	public UnitPreviewer[] _unitPreviewer;
	
	
	/// <summary>
	/// Held as the base type because it is only used to forward button and dummy-draw calls.
	/// </summary>
	private GUIStateHandler _menuHandler;
	
	// Static singleton property.
	private static GUIMainEventHandler _instance;

	private GUICharInfoHandler _charInfoHandler;
	private GUICharMoneyGoldHandler _charMoneyGoldHandler;
	private GUICharEnergyInfoHandler _charEnergyHandler;
	private GUIPopupCardStateHandler _popupCardHandler;
	private	GUIPopupEggListStateHandler _popupEggListHandler;
	private	GUIPopupEggListGroupStateHandler _popupEggListGroupHandler;
	private	GUIPopupEggListTeamStateHandler _popupEggListTeamHandler;
	private	GUIPopupWaitServerStateHandler _popupWaitServerHandler;
	private	GUIPopupSettingStateHandler _popupSettingHandler;
	private	GUIPopupSortStateHandler _popupSortHandler;
	private	GUIPopupBuyConfirmHandler _popupBuyConfirmHandler;
	private GUIPopupBuyGiftHandler _popupBuyGiftHandler;
	private GUITutorStateHandler _tutorHandler;
	private GUIPopupStateHandler _popupHandler;
	private GUILevelGiftStateHandler _levelGiftHandler;
	private GUIVIPGiftStateHandler _vipGiftHandler;
	
	private GUIPopUpSellHandler _popupSellHandler;
	

	// Awake so we can destroy ourselves if we already have an instance of this object.
	private void Awake() {
	    // A second copy destroys its own game object and returns, so the first instance stays
	    // registered.
	    if(_instance != null) {
			Destroy(gameObject);
			return;
	    }
	     
	    _instance = this;
	}
	
	// We're being destroyed, be sure to unregister ourselves
	void OnDestroy()
	{
	    // Unregister if we're the current instance.
	    if(_instance == this){
	    	// The active state is left before the instance is cleared, so its exit code runs while
	    	// Instance still returns this object.
	    	if(_curStateHandler != null) {
	    		_curStateHandler.leaveState();
	    	}

	    	_instance = null;
	    }
	}
	

	// Accessor functions for instance.
	public static GUIMainEventHandler Instance {
	    get{
	        return _instance;
	    }
	}
	
	/// <summary>
	/// Static so it can be set before this object exists; Start reads it once and then clears it,
	/// so a value applies only to the next Start.
	/// </summary>
	private static string _defaultState;
	
	public static void DefaultState(string defaultState) {
		_defaultState = defaultState;
	}
	
	/// <summary>
	/// Every sub-handler is attached before the first updateState, so all of them are already set
	/// when the main state is entered.
	/// </summary>
	void Start () {
		// state initialise
		initGUIStateHandler();
		
		// menu state
		_menuHandler = GUIStateHandler.attachComponentTo<GUIMenuHandler>(gameObject);
		
		// character info
		_charInfoHandler = GUIStateHandler.attachComponentTo<GUICharInfoHandler>(gameObject);

		// character gold
		_charMoneyGoldHandler = GUIStateHandler.attachComponentTo<GUICharMoneyGoldHandler>(gameObject);
			
		// character energy
		_charEnergyHandler = GUIStateHandler.attachComponentTo<GUICharEnergyInfoHandler>(gameObject);
		
		_popupCardHandler = GUIStateHandler.attachComponentTo<GUIPopupCardStateHandler>(gameObject);
		
		_tutorHandler = GUIStateHandler.attachComponentTo<GUITutorStateHandler>(gameObject);
		
		

		_popupHandler = GUIStateHandler.attachComponentTo<GUIPopupStateHandler>(gameObject);
		_popupEggListHandler = GUIStateHandler.attachComponentTo<GUIPopupEggListStateHandler>(gameObject);
		_popupEggListGroupHandler = GUIStateHandler.attachComponentTo<GUIPopupEggListGroupStateHandler>(gameObject);
		_popupEggListTeamHandler = GUIStateHandler.attachComponentTo<GUIPopupEggListTeamStateHandler>(gameObject);
		_popupWaitServerHandler = GUIStateHandler.attachComponentTo<GUIPopupWaitServerStateHandler>(gameObject);
		_popupSettingHandler = GUIStateHandler.attachComponentTo<GUIPopupSettingStateHandler>(gameObject);
		
		_popupSortHandler = GUIStateHandler.attachComponentTo<GUIPopupSortStateHandler>(gameObject);
		_popupBuyConfirmHandler = GUIStateHandler.attachComponentTo<GUIPopupBuyConfirmHandler>(gameObject);
		_popupBuyGiftHandler = GUIStateHandler.attachComponentTo<GUIPopupBuyGiftHandler>(gameObject);

		
		_levelGiftHandler = GUIStateHandler.attachComponentTo<GUILevelGiftStateHandler>(gameObject);
		_vipGiftHandler = GUIStateHandler.attachComponentTo<GUIVIPGiftStateHandler>(gameObject);
		
		// for popup sell handler
		_popupSellHandler = GUIStateHandler.attachComponentTo<GUIPopUpSellHandler>(gameObject);
		
		// for socket event handler
		GUIStateHandler.attachComponentTo<GUIGameConnectionEventHandler>(gameObject);
		
		// The main state is always entered first; a recognised _defaultState then switches away
		// from it, and a null or unknown value leaves the main state in place.
		GUIStateHandler state = GUIStateHandler.attachComponentTo<GUIMainStateHandler>(gameObject);
		updateState(state, null);

		if(_defaultState == "AllyBacking"){
			// The add-ally screen is chosen only when a guest player id is present, is not "0",
			// and the ally flag is 0. For example, id "1234" with flag 0 goes to add-ally, while
			// id "0" or flag 1 falls to the else branch and opens ZhengTao with "PreStage".
			if(!string.IsNullOrEmpty(Inventory.mainInstance.battleGuestPlayerId) && Inventory.mainInstance.battleGuestPlayerId != "0" && Inventory.mainInstance.battleGuestPlayerIsAlly == 0){
				GUIStateHandler stateDefault = GUIStateHandler.attachComponentTo<GUIAddAllyStateHandler>(gameObject);
				updateState(stateDefault, null);
			}else{
				GUIStateHandler stateDefault = GUIStateHandler.attachComponentTo<GUIZhengTaoStateHandler>(gameObject);
				EnterStateStringParam zhengTaoParam = new EnterStateStringParam();
				zhengTaoParam._stringParam = "PreStage";
				updateState(stateDefault, zhengTaoParam);
			}
		}else if(_defaultState == "ZhengTao"){
			GUIStateHandler stateDefault = GUIStateHandler.attachComponentTo<GUIZhengTaoStateHandler>(gameObject);
			EnterStateStringParam param = new EnterStateStringParam();
			param._stringParam = "progressStage";
			updateState(stateDefault, param);
		}else if(_defaultState == "TaoFa"){
			GUIStateHandler stateDefault = GUIStateHandler.attachComponentTo<GUITaoFaStateHandler>(gameObject);
			updateState(stateDefault, null);
		}else if(_defaultState == "BuZheng"){
			GUIStateHandler stateDefault = GUIStateHandler.attachComponentTo<GUIBuZhengStateHandler>(gameObject);
			updateState(stateDefault, null);
		}else if(_defaultState == "QiangFa"){
			GUIStateHandler stateDefault = GUIStateHandler.attachComponentTo<GUIQiangFaStateHandler>(gameObject);
			updateState(stateDefault, null);
		}else if(_defaultState == "ShangCheng"){
			GUIStateHandler stateDefault = GUIStateHandler.attachComponentTo<GUIShangChengStateHandler>(gameObject);
			updateState(stateDefault, null);
		}else if(_defaultState == "VIP"){
			// The VIP case reuses the ShangCheng handler: it is entered once with the "promote"
			// string parameter, and then updateState is called again on the same handler with no
			// parameter.
			GUIStateHandler stateDefault = GUIStateHandler.attachComponentTo<GUIShangChengStateHandler>(gameObject);
			EnterStateStringParam param = new EnterStateStringParam();
			param._stringParam = "promote";
			
			updateState(stateDefault, param);
			
			updateState(stateDefault, null);
		}

		// Cleared so that a later Start does not repeat the jump.
		_defaultState = null;
		
		if(GameConfig.EnableBackgroundMusic) {
			playMusic(true);
		}
	}
	
	
	/// <summary>
	/// Only an OK press on the "exitGame" popup does anything, and every popup id and button
	/// returns true. The analytics call must come before Kill, because nothing after Kill runs.
	/// </summary>
	public bool onPopupButtonPressed(string popupId, PopupButtonType popupButton) {
		if(popupId == "exitGame") {
			if(popupButton == PopupButtonType.OK) {
				Application.Quit();
				if (GameConfig.ENABLE_UMENG) {
					Umeng.Analytics.onKillProcess();
				}
				System.Diagnostics.Process.GetCurrentProcess().Kill();
			}
		}
		return true;
	}
	
	public AudioClip _audioStartSlotMachine;
	
	public AudioClip _audioStopSlotMachine;
	
	
	/// <summary>
	/// Starts at 0, so the first online frame sends a check at once.
	/// </summary>
	private float _nextCheckMessageFlagTime;
	
	// Update is called once per frame
	void Update () {
		// On Escape, offline builds using the CM or EGame pay method hand the exit to their
		// plugin. Otherwise a confirmation popup is shown only if the popup handler allows
		// replacing the current popup, and its OK comes back to onPopupButtonPressed. If no branch
		// applies, the frame goes on as usual.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(GameConfig.OnlineMode == false && (GameConfig.androidPayMethod == ItemMallManager.AndroidPayMethod.PAY_CM || GameConfig.ngsPayMethod == GameConfig.NGSPayMethod.CMPAY)) {
				UnityCMPlugin.exitGame();
				return;
			} else if (GameConfig.OnlineMode == false && GameConfig.ngsPayMethod == GameConfig.NGSPayMethod.EGAMEPAY) {
				EGamePayPlugin.exitGame();
				return;
			} else if(GUIPopupStateHandler.Instance.canReplacePopup()){
				// Picks which Popup text resource entry holds the exit message: 50 by default, 115
				// on the CM server.
				int _index = 50;
				if(GameConfig.GameServerID == GameConfig.ServerID.SERVER_CM) {
					_index = 115;
				}
				PopupInfo popupInfo = PopupInfo.Create(
					this,
					"exitGame",
					TextResLang.get(GameConfig.TextResGroupEnum.Popup, _index),
					PopupType.MANUAL_CANCEL, 
					PopupButtonType.OK,
					PopupButtonType.CANCEL);
				GUIPopupStateHandler.Instance.addPopup(popupInfo);
				return;
			}
		}
		
		if(Inventory.mainInstance != null) {
			// Runs every frame; the regeneration logic itself lives in Inventory.
			Inventory.mainInstance.generateEnergy();
		}
		
		if(GameConfig.OnlineMode == true)  {
			// Uses real time since startup, not scaled game time, so the 60-second interval
			// ignores time scale. For example, a check sent at 100 s schedules the next one for
			// 160 s.
			if(_nextCheckMessageFlagTime < Time.realtimeSinceStartup) {
				var command = new GameCheckMessageFlagCmd();
				GameConnectionEvent.Instance.excuteCmd(command);
				_nextCheckMessageFlagTime = Time.realtimeSinceStartup + 60;
			}
		}
	}
	
	/// <summary>
	/// Scans from the end, so when two entries share a name the later one wins; with no match, or
	/// an empty list, the default font is returned.
	/// </summary>
	public GuiTextureFont getGUITextureFont(string fontName) {
		for(int i = _guiFontList.Length - 1; i >= 0; i--) {
			if(fontName == _guiFontList[i]._fontName) {
				return _guiFontList[i]._font;
			}
		}
		
		return _defaultFont;
	}
	
	
	/// <summary>
	/// In tutor mode the tutor handler sees the list press first and can consume it; anything it
	/// leaves goes to the base handling, and the other sub-handlers are not asked about list items.
	/// </summary>
	public override bool onListItemPressed(GUIComponentGroup componentGroup, int listItemIndex, GUIComponent component) {
		if(GUITutorStateHandler.Instance != null && GUITutorStateHandler.Instance.inTutorMode() == true) {
			if(GUITutorStateHandler.Instance.onListItemPressed(componentGroup, listItemIndex, component) == true) {
				return true;
			}
		}
		
		
		if(base.onListItemPressed(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Forwarding order is tutor (only in tutor mode), then menu, character info, the popups and
	/// the gifts as listed, then base. The first handler to return true consumes the press, so a
	/// handler placed earlier shadows later ones for the same component. The null checks cover
	/// calls that arrive before Start has attached the handlers.
	/// </summary>
	public override bool onButtonPressed(GUIComponentGroup componentGroup, int listItemIndex, GUIComponent component) {
		if(GUITutorStateHandler.Instance != null && GUITutorStateHandler.Instance.inTutorMode() == true) {
			if(GUITutorStateHandler.Instance.onButtonPressed(componentGroup, listItemIndex, component) == true) {
				return true;
			}
		}
		
		if(_menuHandler != null && _menuHandler.onButtonPressed(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_charInfoHandler != null && _charInfoHandler.onButtonPressed(componentGroup, listItemIndex, component) == true) {
			return true;
		}
	
		if(_popupCardHandler != null && _popupCardHandler.onButtonPressed(componentGroup, listItemIndex, component) == true) {
			return true;
		}
	
		if(_popupHandler != null && _popupHandler.onButtonPressed(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_popupEggListHandler != null && _popupEggListHandler.onButtonPressed(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_popupEggListGroupHandler != null && _popupEggListGroupHandler.onButtonPressed(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_popupEggListTeamHandler != null && _popupEggListTeamHandler.onButtonPressed(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_popupSettingHandler != null && _popupSettingHandler.onButtonPressed(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_popupSortHandler != null && _popupSortHandler.onButtonPressed(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_popupBuyConfirmHandler != null && _popupBuyConfirmHandler.onButtonPressed(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_popupBuyGiftHandler != null && _popupBuyGiftHandler.onButtonPressed(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_levelGiftHandler != null && _levelGiftHandler.onButtonPressed(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_popupSellHandler != null && _popupSellHandler.onButtonPressed(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_vipGiftHandler != null && _vipGiftHandler.onButtonPressed(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(base.onButtonPressed(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Unlike button presses, the base handler draws first here, and the tutor handler is asked
	/// whether or not tutor mode is on. A false result means no handler claimed the component.
	/// </summary>
	public override bool onDummyDrawComponent(GUIComponentGroup componentGroup, int listItemIndex, GUIComponent component) {
		if(base.onDummyDrawComponent(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		
		if(_popupWaitServerHandler != null && _popupWaitServerHandler.onDummyDrawComponent(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_charMoneyGoldHandler != null && _charMoneyGoldHandler.onDummyDrawComponent(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_menuHandler != null && _menuHandler.onDummyDrawComponent(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_charInfoHandler != null && _charInfoHandler.onDummyDrawComponent(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_charEnergyHandler != null && _charEnergyHandler.onDummyDrawComponent(componentGroup, listItemIndex, component) == true) {
			return true;
		}

		if(_popupCardHandler != null && _popupCardHandler.onDummyDrawComponent(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		
		if(_tutorHandler != null && _tutorHandler.onDummyDrawComponent(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		
		if(_popupHandler != null && _popupHandler.onDummyDrawComponent(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_popupEggListHandler != null && _popupEggListHandler.onDummyDrawComponent(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_popupEggListGroupHandler != null && _popupEggListGroupHandler.onDummyDrawComponent(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_popupEggListTeamHandler != null && _popupEggListTeamHandler.onDummyDrawComponent(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_popupSettingHandler != null && _popupSettingHandler.onDummyDrawComponent(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_popupSortHandler != null && _popupSortHandler.onDummyDrawComponent(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_popupBuyConfirmHandler != null && _popupBuyConfirmHandler.onDummyDrawComponent(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_popupBuyGiftHandler != null && _popupBuyGiftHandler.onDummyDrawComponent(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_levelGiftHandler != null && _levelGiftHandler.onDummyDrawComponent(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_popupSellHandler != null && _popupSellHandler.onDummyDrawComponent(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_vipGiftHandler != null && _vipGiftHandler.onDummyDrawComponent(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Uses this game object's AudioSource through the audio shortcut and does nothing if there is
	/// none; Start calls it with true when background music is enabled.
	/// </summary>
	public void playMusic(bool flag) {
		if(audio != null) {
			if(flag)
				audio.Play();
			else
				audio.Stop();
		}
			
	}
	
	/// <summary>
	/// On the CM server, quitting also opens an external page whose address comes from Extra text
	/// resource entry 73.
	/// </summary>
	public void OnApplicationQuit () {
		if(GameConfig.GameServerID == GameConfig.ServerID.SERVER_CM) {
        	Application.OpenURL(TextResLang.get(GameConfig.TextResGroupEnum.Extra, 73));	
		}
	}
	
	/// <summary>
	/// Adds this method to the component's context menu in the Unity editor; it opens the cash page
	/// with a coin value of 0.
	/// </summary>
	[ContextMenu("Test_Call")]
    public void TestShowPopUpSellPage()
    {
		ShowPopUpSellPage(0,0);
    }
	
	/// <summary>
	/// Maps a type string to a page index: "chargeCash" becomes 0 and "chargeGoldcoin" becomes 1;
	/// any other string does nothing.
	/// </summary>
	public void ShowPopUpSellPage(string _type, int _itemCoin)
	{
	    if(_type == "chargeCash")
		{
		    ShowPopUpSellPage(0, _itemCoin);
		}
		else if(_type == "chargeGoldcoin")
		{
		    ShowPopUpSellPage(1, _itemCoin);
		}
	}
	
	/// <summary>
	/// Does nothing until Start has attached the sell handler. The handler is loaded first. Then
	/// child groups 1 and 2 of "PopUpSell" are toggled so that only one page shows: index 0 shows
	/// child 1 and index 1 shows child 2, while any other index leaves both as they were. The child
	/// list must have at least three entries.
	/// </summary>
	public void ShowPopUpSellPage(int _index, int _itemCoin)
	{
	    
		if(_popupSellHandler != null)
    	{
			_popupSellHandler.initValue(_index, _itemCoin);
			_popupSellHandler.reloadItemmall();
        
    		GUIMain.NonFreezableGUIComponentGroup _group = GUIMain.Instance.getNonFreezableGUIComponentGroup("PopUpSell");
    		GUIComponentGroupData _guiComponentGroupData = _group._guiComponentGroupData;
    		GUIMain.GUIComponentGroup[] _arr = _guiComponentGroupData._componentGroupdList;
    		if(_index == 0)
    		{
    		    _arr[1]._visible = true;
        		_arr[2]._visible = false;
    		}
    		else if(_index == 1)
    		{
    		    _arr[1]._visible = false;
        		_arr[2]._visible = true;
    		}
    		// The group is registered as the non-freezable one before the GUI is frozen.
    		GUIMain.Instance.setNonFreezableComponentGroup("PopUpSell");
    		GUIMain.Instance.setFreezeGUI(true);
		}
	}
	
    /// <summary>
    /// Passes a purchase result to the sell handler, which must already have been set by Start.
    /// </summary>
    public void successPayWithPopupSell(string productIdentifier)
	{
		_popupSellHandler.purchasedResult(productIdentifier);
	}
}
