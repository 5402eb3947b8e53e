using UnityEngine;

public class CutSceneProgramme : MonoBehaviour {
	public static event System.Action cutSceneEndEvent;
}
