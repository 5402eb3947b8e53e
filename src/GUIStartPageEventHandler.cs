/*
 * Runs the start screen. On the first Start in the process it starts analytics and holds a logo
 * for two seconds, then attaches the popup, settings, logo and connection handlers before choosing
 * the first state. While Inventory exists, Update steps through a loading sequence that adds one
 * scene per frame and shows progress through the logo handler. Once the logo wait and loading are
 * both done, a null or logo state is replaced by the sound page or the start page.
 */
using UnityEngine;
using static GUIMain;
using NgSdk;
using NgSdk.Logs;


public class GUIStartPageEventHandler : GUIStateHandler , PopupHandler {
	private GUIStateHandler _popupHandler;
	private GUIStateHandler _popupSettingHandler;
	
	private GUIZenvaliaLogoStateHandler _zenvaliaLogoStateHandler;
	private float _time;
	
	// Static singleton property.
	private static bool _displayLogo;
	private static GUIStartPageEventHandler _instance;
	
	// Awake so we can destroy ourselves if we already have an instance of this object.
	private void Awake() {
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
	    	if(_curStateHandler != null) {
	    		_curStateHandler.leaveState();
	    	}

	    	_instance = null;
	    }
	}
	

	// Accessor functions for instance.
	public static GUIStartPageEventHandler Instance {
	    get{
	        return _instance;
	    }
	}
	
	void Start () {
		// state initialise
		initGUIStateHandler();
		
		
		if(!_displayLogo) {
			if (GameConfig.ENABLE_UMENG) {
				Umeng.Analytics.StartWithAppKeyAndChannelId(GameConfig.UMENG_APP_KEY, GameConfig.UMENG_CHANNEL);
				Umeng.Analytics.SetLogEnabled(GameConfig.DebugMode);
			}
		}
		
		_popupHandler = GUIStateHandler.attachComponentTo<GUIPopupStateHandler>(gameObject);
		_popupSettingHandler = GUIStateHandler.attachComponentTo<GUIPopupSettingStateHandler>(gameObject);
		_zenvaliaLogoStateHandler = GUIStateHandler.attachComponentTo<GUIZenvaliaLogoStateHandler>(gameObject);
		
		// for socket event handler
		GUIStateHandler.attachComponentTo<GUIGameConnectionEventHandler>(gameObject);

		// The sound page takes precedence over the logo, and when the logo page is disabled the
		// start page is entered directly; both branches set _displayLogo so Update does not wait.
		if(GameConfig.DisplaySoundPage) {
			_displayLogo = true;
			GUIStateHandler state = GUIStateHandler.attachComponentTo<GUISoundPageStateHandler>(gameObject);
			updateState(state, null);
		} else if(!GameConfig.EnableLogoPage) {
			_displayLogo = true;
			GUIStateHandler state = GUIStateHandler.attachComponentTo<GUIStartPageStateHandler>(gameObject);
			updateState(state, null);
		} else {
			updateState(_zenvaliaLogoStateHandler, null);
		}
		
		// Reference point for Update's two-second logo wait.
		_time = Time.realtimeSinceStartup;
	}
	
	/// <summary>
	/// Here the base handler gets the press first, before the popup and settings handlers.
	/// </summary>
	public override bool onButtonPressed(GUIComponentGroup componentGroup, int listItemIndex, GUIComponent component) {
		if(base.onButtonPressed(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_popupHandler != null && _popupHandler.onButtonPressed(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_popupSettingHandler != null && _popupSettingHandler.onButtonPressed(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		return false;
	}
	
	public override bool onDummyDrawComponent(GUIComponentGroup componentGroup, int listItemIndex, GUIComponent component) {
		if(base.onDummyDrawComponent(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		
		if(_popupHandler != null && _popupHandler.onDummyDrawComponent(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		if(_popupSettingHandler != null && _popupSettingHandler.onDummyDrawComponent(componentGroup, listItemIndex, component) == true) {
			return true;
		}
		
		
		return false;
	}
	
	static string[] inventoryAdditions = new string[]{
		"Rfo_chi_begin_addition1",
		"Rfo_chi_begin_addition2",
		"Rfo_chi_begin_addition3",
		"Rfo_chi_begin_additionFinal",
	};
	
	/// <summary>
	/// loadingState starts at 0, so loading counts as in progress until updateLoading sets it to
	/// -1. If Inventory.mainInstance is never set, this stays true and Update never leaves the
	/// logo.
	/// </summary>
	bool IsLoading {
		get {
			return loadingState >= 0;
		}
	}
	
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
	
	int loadingState;
	
	// Update is called once per frame
	void Update () {
		if(Inventory.mainInstance != null) {
			updateLoading();
		}
		
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(GameConfig.OnlineMode == false && (GameConfig.androidPayMethod == ItemMallManager.AndroidPayMethod.PAY_CM || GameConfig.ngsPayMethod == GameConfig.NGSPayMethod.CMPAY)) {
				UnityCMPlugin.exitGame();
				return;
			} else if (GameConfig.OnlineMode == false && GameConfig.ngsPayMethod == GameConfig.NGSPayMethod.EGAMEPAY) {
				EGamePayPlugin.exitGame();
				return;
			} else if(GUIPopupStateHandler.Instance.canReplacePopup()){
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
		
		// Returns each frame until more than 2 seconds of real time have passed since Start.
		if(!_displayLogo) {
			if(Time.realtimeSinceStartup - _time > 2) {
				_displayLogo = true;
			}
			return;
		}
		
		if(IsLoading) {
			return;
		}
		
		// Runs only after the logo wait and loading are finished, and only when no state or the
		// logo state is active, so a later state is never replaced.
		if(CurStateHandler == null || CurStateHandler == _zenvaliaLogoStateHandler) {
				
				if(GameConfig.DisplaySoundPage) {
					GUIStateHandler state = GUIStateHandler.attachComponentTo<GUISoundPageStateHandler>(gameObject);
					updateState(state, null);
				} else {
					GUIStateHandler state = GUIStateHandler.attachComponentTo<GUIStartPageStateHandler>(gameObject);
					updateState(state, null);
				}
			}
		
	}
	
	/// <summary>
	/// Traced with four scenes: maxProgress is 5 and progress is reported as loadingState + 1 out
	/// of 6. The frames with loadingState 0 to 3 each load one scene, and 4 and 5 load nothing.
	/// After the frame at 5 the counter passes 5, the flag is cleared and the state becomes -1,
	/// giving six frames shown as 1/6 to 6/6. Returns true when a step ran.
	/// </summary>
	bool updateLoading() {
		if(loadingState == -1) {
			return false;
		}
		
		if(loadingState == 0) {
			// If all four resource sets are already present, loading is skipped and the progress
			// flag is never turned on.
			if(Inventory.mainInstance.charInfoRes != null &&
				Inventory.mainInstance.supporterInfoRes != null &&
				Inventory.mainInstance.invItemInfoRes != null &&
				Inventory.mainInstance.stageInfoRes != null) {
				loadingState = -1;			
				return false;
			}
			
			// Puts the logo back on screen for the progress display, but only when logo pages are
			// enabled.
			if(GameConfig.EnableLogoPage && CurStateHandler != _zenvaliaLogoStateHandler) {
				updateState(_zenvaliaLogoStateHandler, null);
			}
			_zenvaliaLogoStateHandler.setLoadingProgressFlag(true);
		}
		int maxProgress = inventoryAdditions.Length + 1;
		_zenvaliaLogoStateHandler.setLoadingProgress(loadingState + 1, maxProgress + 1);
		if(loadingState < inventoryAdditions.Length) {
			Application.LoadLevelAdditive(inventoryAdditions[loadingState]);
			
		}
		if(++loadingState > maxProgress) {
			_zenvaliaLogoStateHandler.setLoadingProgressFlag(false);
			loadingState = -1;
		}
		
		
		return true;
	}
	
	public void playMusic(bool flag) {
		if(audio != null) {
			if(flag)
				audio.Play();
			else
				audio.Stop();
		}
			
	}
	
	public void OnApplicationQuit () {
		if(GameConfig.GameServerID == GameConfig.ServerID.SERVER_CM) {
        	Application.OpenURL(TextResLang.get(GameConfig.TextResGroupEnum.Extra, 73));	
		}
	}
}
