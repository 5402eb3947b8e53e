// While in tutor mode it takes every press except one on _tutorTarget, so only that one goes on.
public class GUITutorStateHandler : GUIStateHandler {

	private static GUITutorStateHandler _instance;

	public bool _inTutorMode = false;
	public string _tutorTarget;

	void Awake()
	{
		if(_instance != null)
		{
			Destroy(gameObject);
			return;
		}

		_instance = this;
	}

	void OnDestroy()
	{
		if(_instance == this)
		{
			_instance = null;
		}
	}

	public static GUITutorStateHandler Instance
	{
		get
		{
			return _instance;
		}
	}

	public bool inTutorMode()
	{
		return _inTutorMode;
	}

	public override bool onButtonPressed(GUIMain.GUIComponentGroup componentGroup, int listItemIndex, GUIMain.GUIComponent component)
	{
		return _inTutorMode && component._name != _tutorTarget;
	}
}
