/*
 * Queues popups and shows the head through GUIMain's popup layout named by getName(). showPopup
 * either selects that layout and freezes the screen, or thaws, which also drops the popup. GUIMain
 * then calls onDummyDrawComponent for each dummy component, and the "popup" group's text and
 * buttons are drawn from the head entry.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Message popups: queued, the first shown over a frozen screen; a button press answers the
/// popup's handler and closes it, and the screen thaws when none is left.
/// </summary>
public class GUIPopupStateHandler : GUIStateHandler
{
	private static GUIPopupStateHandler _instance;

	private List<PopupInfo> _popupList = new List<PopupInfo>();

	void Awake()
	{
		// A second instance destroys its own object, so Instance always refers to the first one
		// created.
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

	public static GUIPopupStateHandler Instance
	{
		get
		{
			return _instance;
		}
	}

	public override string getName()
	{
		return "Popup";
	}

	public bool canReplacePopup()
	{
		return _popupList.Count == 0;
	}

	public void addPopup(PopupInfo popupInfo)
	{
		_popupList.Add(popupInfo);
		// A count of one means the queue was empty before this call; any later popup waits behind
		// the one already shown.
		if (_popupList.Count == 1)
		{
			showPopup();
		}
	}

	public void removePopup(string popupId)
	{
		int index = _popupList.FindIndex(popupInfo => popupInfo._popupId == popupId);
		if (index >= 0)
		{
			_popupList.RemoveAt(index);
			// Removing an entry behind the head leaves the display as it is; only removing the
			// head shows the next popup or thaws.
			if (index == 0)
			{
				showPopup();
			}
		}
	}

	private void showPopup()
	{
		if (_popupList.Count > 0)
		{
			GUIMain.Instance.setNonFreezableComponentGroup(getName());
			GUIMain.Instance.setFreezeGUI(true);
		}
		else
		{
			GUIMain.Instance.setFreezeGUI(false);
		}
	}

	/// <summary>
	/// The buttons are pressed here and not through onButtonPressed, which a screen may claim
	/// whole.
	/// </summary>
	public override bool onDummyDrawComponent(GUIMain.GUIComponentGroup componentGroup, int listItemIndex, GUIMain.GUIComponent component)
	{
		if (componentGroup._groupName != "popup" || _popupList.Count == 0)
		{
			return false;
		}

		PopupInfo popupInfo = _popupList[0];
		string name = component._name;
		if (name == "text")
		{
			GUI.Label(component._rect, popupInfo._text, GUIMain._middleCenterLabel);
		}
		else if (name == "btn1" || name == "btn2")
		{
			// For example, a popup created with only the default OK button has _button2 at NONE,
			// so btn2 is never drawn as a live button.
			PopupButtonType popupButton = name == "btn1" ? popupInfo._button1 : popupInfo._button2;
			if (popupButton != PopupButtonType.NONE)
			{
				GUIStyle style = GUIMain.Instance.getGUIStyle();
				style.normal.background = component._texture2DList[0];
				style.active.background = component._texture2DList[1];
				if (GUI.Button(component._rect, popupButton.ToString(), style))
				{
					if (popupInfo._handler != null)
					{
						// The handler runs before the entry is removed, so the popup is still at
						// the head while it answers; its return value is not used.
						popupInfo._handler.onPopupButtonPressed(popupInfo._popupId, popupButton);
					}
					removePopup(popupInfo._popupId);
				}
			}
		}
		else
		{
			GUI.DrawTexture(component._rect, component._texture2DList[0]);
		}
		return true;
	}
}
