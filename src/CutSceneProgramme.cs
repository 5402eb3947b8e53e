using UnityEngine;

/// <summary>
/// The prologue's cut scene. Its art and animation are not part of this project: it plays as a
/// blank placeholder for a fixed length of time, then raises cutSceneEndEvent.
/// </summary>
public class CutSceneProgramme : MonoBehaviour {
	private const float CUT_SCENE_LENGTH = 3f;

	public static event System.Action cutSceneEndEvent;

	void Start()
	{
		Invoke("endCutScene", CUT_SCENE_LENGTH);
	}

	private void endCutScene()
	{
		if(cutSceneEndEvent != null)
		{
			cutSceneEndEvent();
		}
	}
}
