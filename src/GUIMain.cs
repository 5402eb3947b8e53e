using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scene's GUI: reads the layout, draws the visible screen and the popup over it, and sends
/// draws and presses to the scene's event handler beside it.
/// </summary>
public class GUIMain : MonoBehaviour {

	public class GUIComponent
	{
		public string _name;
		public Rect _rect;
		public bool _visible = true;
		public bool _isButton;
		public bool _dummy;
		public Texture2D[] _texture2DList;
	}

	public class GUIComponentGroup
	{
		public string _groupName;
		public Rect _groupRect;
		public bool _visible = true;
		public List<GUIComponent> _componentList = new List<GUIComponent>();
	}

	public class NonFreezableGUIComponentGroup
	{
		public GUIComponentGroupData _guiComponentGroupData;
	}

	public static GUIStyle _middleCenterLabel = new GUIStyle();

	private static GUIMain _instance;

	private List<GUIComponentGroupData> _screenList = new List<GUIComponentGroupData>();
	private List<NonFreezableGUIComponentGroup> _nonFreezableList = new List<NonFreezableGUIComponentGroup>();
	private List<GUIComponentGroup> _groupList = new List<GUIComponentGroup>();
	private GUIComponentGroupData _visibleScreen;
	private NonFreezableGUIComponentGroup _nonFreezableGroup;
	private bool _freezeGUI;

	void Awake()
	{
		if (_instance != null)
		{
			Destroy(gameObject);
			return;
		}

		_instance = this;
		loadLayout(Resources.Load<TextAsset>("GUIMainLayout").text);
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	public static GUIMain Instance
	{
		get
		{
			return _instance;
		}
	}

	/// <summary>
	/// Each line is "screen NAME", "popup NAME", "group NAME x y w h [hidden]" or
	/// "item|button NAME x y w h textureCount [dummy] [hidden]"; a dummy component is one
	/// that the event handler draws or presses itself. A group belongs to the screen or popup
	/// above it and a component to the group above it.
	/// </summary>
	private void loadLayout(string layout)
	{
		GUIComponentGroupData groupData = null;
		List<GUIComponentGroup> groupList = null;
		GUIComponentGroup group = null;
		foreach (string line in layout.Split('\n'))
		{
			string[] word = line.Trim().Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (word.Length < 2 || word[0].StartsWith("#"))
			{
				continue;
			}
			if (word[0] == "screen" || word[0] == "popup")
			{
				if (groupData != null)
				{
					groupData._componentGroupdList = groupList.ToArray();
				}
				groupData = new GUIComponentGroupData();
				groupData._name = word[1];
				groupList = new List<GUIComponentGroup>();
				if (word[0] == "screen")
				{
					_screenList.Add(groupData);
				}
				else
				{
					NonFreezableGUIComponentGroup nonFreezableGroup = new NonFreezableGUIComponentGroup();
					nonFreezableGroup._guiComponentGroupData = groupData;
					_nonFreezableList.Add(nonFreezableGroup);
				}
				continue;
			}
			Rect rect = new Rect(float.Parse(word[2]), float.Parse(word[3]), float.Parse(word[4]), float.Parse(word[5]));
			bool visible = word[word.Length - 1] != "hidden";
			if (word[0] == "group")
			{
				group = new GUIComponentGroup();
				group._groupName = word[1];
				group._groupRect = rect;
				group._visible = visible;
				groupList.Add(group);
				_groupList.Add(group);
			}
			else
			{
				GUIComponent component = new GUIComponent();
				component._name = word[1];
				component._rect = rect;
				component._visible = visible;
				component._isButton = word[0] == "button";
				component._dummy = word.Length > 7 && word[7] == "dummy";
				component._texture2DList = new Texture2D[int.Parse(word[6])];
				for (int i = 0; i < component._texture2DList.Length; i++)
				{
					component._texture2DList[i] = new Texture2D(1, 1);
					component._texture2DList[i].name = group._groupName + "/" + component._name + "/" + i;
				}
				group._componentList.Add(component);
			}
		}
		if (groupData != null)
		{
			groupData._componentGroupdList = groupList.ToArray();
		}
	}

	private GUIStateHandler eventHandler
	{
		get
		{
			return GetComponent<GUIStateHandler>();
		}
	}

	public void setVisibleComponentGroup(string name)
	{
		_visibleScreen = _screenList.Find(screen => screen._name == name);
	}

	public void setNonFreezableComponentGroup(string name)
	{
		_nonFreezableGroup = getNonFreezableGUIComponentGroup(name);
	}

	/// <summary>
	/// A frozen screen is drawn disabled under the popup; thawing also drops the popup.
	/// </summary>
	public void setFreezeGUI(bool freeze)
	{
		_freezeGUI = freeze;
		if (!freeze)
		{
			_nonFreezableGroup = null;
		}
	}

	public GUIComponentGroup getGUIComponentGroup(string groupName)
	{
		return _groupList.Find(group => group._groupName == groupName);
	}

	public GUIComponent getGUIComponent(GUIComponentGroup group, string name)
	{
		return group._componentList.Find(component => component._name == name);
	}

	public NonFreezableGUIComponentGroup getNonFreezableGUIComponentGroup(string name)
	{
		return _nonFreezableList.Find(popup => popup._guiComponentGroupData._name == name);
	}

	public GUIStyle getGUIStyle()
	{
		return new GUIStyle();
	}

	void OnGUI()
	{
		if (_visibleScreen != null)
		{
			GUI.enabled = !_freezeGUI;
			drawGUIComponentGroupData(_visibleScreen);
			GUI.enabled = true;
		}
		if (_nonFreezableGroup != null)
		{
			drawGUIComponentGroupData(_nonFreezableGroup._guiComponentGroupData);
		}
	}

	private void drawGUIComponentGroupData(GUIComponentGroupData groupData)
	{
		foreach (GUIComponentGroup group in groupData._componentGroupdList)
		{
			if (group._visible)
			{
				GUI.BeginGroup(group._groupRect);
				drawGUIComponentGroup(group);
				GUI.EndGroup();
			}
		}
	}

	/// <summary>
	/// A dummy component that the event handler claims is drawn by it; every other one is drawn
	/// here. A button is pressed here either way, with an empty style when claimed.
	/// </summary>
	public void drawGUIComponentGroup(GUIComponentGroup group)
	{
		for (int i = 0; i < group._componentList.Count; i++)
		{
			GUIComponent component = group._componentList[i];
			if (!component._visible)
			{
				continue;
			}
			bool claimed = component._dummy && eventHandler.onDummyDrawComponent(group, 0, component);
			Texture2D texture = component._texture2DList.Length > 0 ? component._texture2DList[0] : null;
			if (component._isButton)
			{
				GUIStyle style = getGUIStyle();
				if (!claimed)
				{
					style.normal.background = texture;
				}
				if (GUI.Button(component._rect, string.Empty, style))
				{
					onButtonPressed(group, 0, component);
				}
			}
			else if (!claimed && texture != null)
			{
				GUI.DrawTexture(component._rect, texture);
			}
		}
	}

	public bool onButtonPressed(GUIComponentGroup componentGroup, int listItemIndex, GUIComponent component)
	{
		return eventHandler.onButtonPressed(componentGroup, listItemIndex, component);
	}
}
