/*
 * Drives the title screen. On entry it schedules a delayed music check, may switch straight to the
 * login state for some login builds, and, for 360 login, listens to the plugin's
 * authorization-code event until the state is left. A press on any of its buttons, or on the
 * full-screen start button it draws itself, does one of three things: it starts the 360 plugin
 * login, it loads a game scene for an offline player who already has a name, or it switches to the
 * login state. An authorization code that arrives is passed on to the login state as a string
 * parameter.
 */
using UnityEngine;

public class GUIStartPageStateHandler : GUIStateHandler {
	
	private bool _checkedUpdate = false;
	private bool _logining = false;

	public override string getName()
	{
		return "StartPage";
	}

	public override void init()
	{
		if(!GameConfig.EnableContactButton)
		{
			GUIMain.GUIComponentGroup loginGroup = GUIMain.Instance.getGUIComponentGroup("login");
			GUIMain.GUIComponent contactButtton = GUIMain.Instance.getGUIComponent(loginGroup, "btnContact");
			contactButtton._visible = false;
		}
	}

    void OnDestroy()
    {
    }

	private void testPlayMusic()
	{
		// When the sound page is shown, that page sets these flags. Otherwise the saved
		// PlayerPrefs values are used, each defaulting to 1 (on) when never stored.
		if(!GameConfig.DisplaySoundPage)
		{
			int backGroundMusic = PlayerPrefs.GetInt("BGMusic", 1);
			int soundEffect = PlayerPrefs.GetInt("SoundEffect", 1);
			
			GameConfig.EnableBackgroundMusic = backGroundMusic > 0;
			GameConfig.EnableSoundEffect = soundEffect > 0;

			if(GameConfig.EnableBackgroundMusic)
			{
				GUIStartPageEventHandler.Instance.playMusic( true );
			}
		}
	}

	public override void enterState(EnterStateParam param)
	{
		// Invoke finds the method by its name, so renaming testPlayMusic silently stops the call.
		// The 0.5 s delay makes it run after this method has returned.
		Invoke("testPlayMusic", 0.5f);


		if(GameConfig.PLAY168_LOGIN_DOOR)
		{
			GUIStateHandler pageState = attachComponentTo<GUILoginStateHandler>(gameObject);
			if(pageState != null)
			{
				GUIStartPageEventHandler.Instance.updateState(pageState);
			}
		}

		if(GameConfig.MGAME_LOGIN_DOOR)
		{
			GUIStateHandler pageState = attachComponentTo<GUILoginStateHandler>(gameObject);
			if(pageState != null)
			{
				GUIStartPageEventHandler.Instance.updateState(pageState);
			}
		}

		if(GameConfig.ENABLE_360_LOGIN)
		{
			// Paired with the removal in leaveState, so re-entering this state does not add the
			// handler a second time.
			Unity360PluginMsgManager.onAuthorizationCodeEvent += login360AuthorCode;
		}
	}


	public override void leaveState()
	{
		if(GameConfig.ENABLE_360_LOGIN)
		{
			Unity360PluginMsgManager.onAuthorizationCodeEvent -= login360AuthorCode;
		}
	}

	public override bool onButtonPressed(GUIMain.GUIComponentGroup componentGroup, int listItemIndex, GUIMain.GUIComponent component)
	{
		bool clickLogin = true;

		if(GameConfig.ENABLE_360_LOGIN)
		{
			// With 360 login, a press only starts the plugin login and shows a "login" popup; the
			// next step waits for login360AuthorCode.
			clickLogin = false;
			Unity360Plugin.init();
			Unity360Plugin.login();
			
			PopupInfo popupInfo = PopupInfo.Create(null, "login", TextResLang.get(GameConfig.TextResGroupEnum.Popup, 0) , PopupType.TOP_TEXT|PopupType.UP_AND_DOWN, 
			                                       PopupButtonType.NONE, PopupButtonType.NONE, 1f);
			GUIPopupStateHandler.Instance.addPopup(popupInfo);			
		}


		if(clickLogin && Inventory.mainInstance.loadGameFinished)
		{
			if(!GameConfig.OnlineMode && !string.IsNullOrEmpty(Inventory.mainInstance.playerName))
			{
				PopupInfo popupInfo = PopupInfo.Create(null, "login", TextResLang.get(GameConfig.TextResGroupEnum.Popup, 0) , PopupType.TOP_TEXT|PopupType.UP_AND_DOWN, 
				                                       PopupButtonType.NONE, PopupButtonType.NONE, 1f);
				GUIPopupStateHandler.Instance.addPopup(popupInfo);
				// On a first run with at least one character, tutorial flag 0 is set and the
				// prologue cut scene loads; otherwise the camp scene loads directly.
				if( !Inventory.mainInstance.tutorFlags[0] && Inventory.mainInstance.charAttribArray.Count > 0 )
				{
					Inventory.mainInstance.tutorFlags[0] = true;
					
					if(GameConnectionEvent.Instance != null)
					{
						CutSceneProgramme.cutSceneEndEvent += GameConnectionEvent.Instance.onPrologueCutSceneEnd;
					}

					if(GameConfig.GameBuildTarget == GameConfig.BuildTarget.LU_BU_ZHUAN)
					{
						Application.LoadLevel("cs1-scene-lubu");
					}
					else
					{
						Application.LoadLevel("cs1-scene");
					}
				}
				else
				{
					Application.LoadLevel("Rfo_chi_camp");
				}
			}
			else
			{
				GUIStateHandler pageState = attachComponentTo<GUILoginStateHandler>(gameObject);
				if(pageState != null)
				{
					GUIStartPageEventHandler.Instance.updateState(pageState);
				}
			}
		}
		// Returns true even when nothing happened, such as before loadGameFinished, so every press
		// that reaches this handler counts as handled.
		return true;
	}
	
	public override bool onDummyDrawComponent(GUIMain.GUIComponentGroup componentGroup, int listItemIndex, GUIMain.GUIComponent component)
	{
		string name = component._name;	
		Rect rect = component._rect;
		if(name == "buildInfo")
		{
			if(GameConfig.DisplayBuildInfo)
			{
				GUI.Label(rect, GameConfig.BuildInfo);
			}
			return true;
		}
		else if(name == "btnPressToStart")
		{
			// Closes the enclosing GUI group and resets the matrix, so the button covers the whole
			// screen in raw pixels. Afterwards the matrix is restored and a group is reopened at
			// the component's rect, so the Begin/End calls stay paired.
			GUI.EndGroup();
			Matrix4x4 oldMatrix = GUI.matrix;
			GUI.matrix = Matrix4x4.identity;
			
			Rect loginRect = rect;
			loginRect.x = loginRect.y = 0f;
			loginRect.width = Screen.width;
			loginRect.height = Screen.height;
			
			GUIStyle loginStyle = GUIMain.Instance.getGUIStyle();
			loginStyle.normal.background = component._texture2DList[1];
			loginStyle.active.background = component._texture2DList[1];
			if (GUI.Button(loginRect, string.Empty, loginStyle))
			{
				onButtonPressed(componentGroup, listItemIndex, component);
			}

			GUI.matrix = oldMatrix;
			GUI.BeginGroup(rect);

			return true;
		}
		
		return false;
	}

	public void versionUpdateFinishedNotification(string param)
	{
		_checkedUpdate = true;
	}

	private void login360AuthorCode(string authorCode)
	{
		if(!string.IsNullOrEmpty(authorCode))
		{
			GUIStartPageEventHandler startPageEventHandler = GetComponent<GUIStartPageEventHandler>();
			if(startPageEventHandler != null)
			{
				GUIStateHandler pageState = attachComponentTo<GUILoginStateHandler>(gameObject);
				EnterStateStringParam stateParam = new EnterStateStringParam();
				stateParam._stringParam = authorCode;
				startPageEventHandler.updateState(pageState, stateParam);
			}
		}
		else
		{
			// An empty code removes the "login" popup opened in onButtonPressed instead of moving
			// on.
			GUIPopupStateHandler.Instance.removePopup("login");
		}

	}
}
