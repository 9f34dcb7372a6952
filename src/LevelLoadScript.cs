using UnityEngine;
using System.Collections;

/// <summary>
/// Script of the "LevelLoad" scene: keeps the finished level's background colour on the camera
/// and loads the level UIScript picked, one frame later.
/// </summary>
public class LevelLoadScript : MonoBehaviour {

	void Start () {
		Camera.main.backgroundColor = UIScript.nextLoadLevelColor;
		StartCoroutine(LoadNextLevel());
	}

	IEnumerator LoadNextLevel() {
		yield return null;
		MadLevelManager.MadLevel.LoadLevelByName(UIScript.nextLevelName);
	}
}
