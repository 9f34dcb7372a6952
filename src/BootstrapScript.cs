/*
 * Prepares the app at launch and hands control to the game. Awake sets the singleton, a 60 fps
 * target, the mute state and a line end cap. StartLoadInitRoot additively loads the scene one
 * index past GameStateManager.LAST_LEVEL and then fades out the UI. StartGameCo either reopens the
 * saved level or starts the first one.
 */
using UnityEngine;
using System.Xml.Serialization;
using DarkTonic.MasterAudio;
using MadLevelManager;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using Vectrosity;

public class BootstrapScript : MonoBehaviour {
	
	public static BootstrapScript instance;
	
	public static string PREF_LAST_LEVEL_NAME = "LastLevelName";
	
	private string[] allLevelNames;
	
	void Awake(){
		instance = this;
		
		Application.targetFrameRate = 60;
		
		MuteButtonScriptMy.InitMuteDetectAndSet();
		
		VectorLine.SetEndCap("JoinLineEndCap", EndCap.Both,  ColorConfigScript.instance.theme.colorConfig.joinLineTexture, ColorConfigScript.instance.theme.colorConfig.joinLineEndCap );
	}
	
	
	// Use this for initialization
	void Start () {
		allLevelNames = MadLevelManager.MadLevel.GetAllLevelNames();
		KTGameCenter.SharedCenter().Authenticate();
		
		for(int i = 0; i < allLevelNames.Length; i++){
		}
	}
	
	public void StartLoadInitRoot(){
		StartCoroutine(LoadInitRoot ());
	}
	
	IEnumerator LoadInitRoot(){
		// Polls once per frame until the additive load finishes, so the fade-out begins only after
		// the scene is in.
		AsyncOperation aso = Application.LoadLevelAdditiveAsync(GameStateManager.LAST_LEVEL+ 1);
		while(!aso.isDone){
			yield return new WaitForEndOfFrame();
		}
		
		GameObject initRoot = GameObject.Find("InitRoot" );
		
		StartCoroutine(StartFadeOut());
	}
	
	IEnumerator StartFadeOut(){

		yield return new WaitForSeconds(0f);
		
		GameObject.Find("UI Game Object").GetComponentInChildren<LevelFaderCanvasGroupFader>().StartLevelFadeOut(1);
	}
	
	public void StartGameCo(){
		StartCoroutine(StartGame());
	}
	
	IEnumerator StartGame(){
		
		yield return new WaitForSeconds(0f);
		GameObject ui = GameObject.Find("UI Game Object");
		UIScript uiScript = ui.GetComponent<UIScript>();
		
		// Start the actual Game or start new Game;
		if(!PlayerPrefs.GetString(PREF_LAST_LEVEL_NAME).Equals("Bootstrap") && !PlayerPrefs.GetString(PREF_LAST_LEVEL_NAME).Equals(string.Empty) ){
			// A saved name of "Bootstrap", or the empty string GetString returns for a missing
			// key, falls to StartFirstLevel, so this scene is not reopened as a game level.
			MadLevelManager.MadLevel.LoadLevelByName( PlayerPrefs.GetString(PREF_LAST_LEVEL_NAME) );
		} else {
			uiScript.StartFirstLevel();
		}
	}
	
	
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
}
