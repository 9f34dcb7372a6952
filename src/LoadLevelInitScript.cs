/*
 * Keeps one level-select controller alive across scene loads and switches between a menu drawn by
 * a second camera and the game drawn by the main camera. Start finds the level root and the menu
 * camera by name, then hides the menu. ShowMenu saves the main camera's culling mask, and HideMenu
 * restores it. A level click fades out, waits one second, shows the game and loads the level.
 */
using UnityEngine;
using System.Collections;

public class LoadLevelInitScript : MonoBehaviour {

	public Transform madLevelRootPrefab;
	private GameObject camera2D;
	private GameObject madLevelRoot;
	private int oldCullingMask;
	private bool clickHandled;

	private static LoadLevelInitScript instance = null; // reference to LoadLevelInitScript
	public static LoadLevelInitScript Instance { get { return instance; } }


	// Use this for initialization
	void Awake () {

		// A copy that arrives with a reloaded scene destroys its own object, so the first instance
		// and its state survive.
		if (instance != null && instance != this) 
		{
			Destroy (this.gameObject); 
			return;
		} 
		else 
		{ 		
			instance = this;  
			DontDestroyOnLoad (this.gameObject); 
		}


	}

	void Start () {
		madLevelRoot = GameObject.Find("Mad Level Root 2");
		madLevelRoot.transform.parent = gameObject.transform;
		camera2D = GameObject.Find("Camera 2D");
		HideMenu(true);
	}

	IEnumerator DeactivateLevelRootObject(float delay, bool activeState)
	{
		yield return new WaitForSeconds(delay);
		// Skips hiding if the menu was reopened during the delay.
		if (!GameStateManager.instance.isMenuOpened)
			madLevelRoot.SetActive(activeState);
	}

	public void HandleLevelLoad(MadLevelManager.MadLevelIcon icon)
	{
		if ( GameStateManager.instance.isMenuOpened && !clickHandled)
		{
			// Blocks repeat clicks until StartNewLevel resets the flag.
			clickHandled = true;

			GameObject.Find("UI Game Object").GetComponentInChildren<LevelFaderCanvasGroupFader>().StartLevelFadeOut(0);
			UIScript.instance.HideMenuButton();
		

			StartCoroutine(StartNewLevel(1f, icon));
		}
	}

	IEnumerator StartNewLevel(float time, MadLevelManager.MadLevelIcon icon)
	{
		yield return new WaitForSeconds(time);
		UIScript.instance.ShowGame();
		clickHandled = false;
		icon.LoadLevel();
	}

	public void ShowMenu()
	{
		madLevelRoot.SetActive(true);

		MenuCameraColorScript menuCCS = GetComponentInChildren<MenuCameraColorScript>();
		if(menuCCS != null)
		{
			menuCCS.FadeIn();
		}

		//ShowMenu Camera
		camera2D.GetComponent<Camera>().enabled = true;

		//Hide everything in MainCamera
		oldCullingMask = Camera.main.cullingMask;
		// A mask of 0 makes the main camera draw no layers while the menu camera shows.
		Camera.main.cullingMask = 0;

	}

	public void HideMenu(bool init = false)
	{
		//Activate Main Camera again
		camera2D.GetComponent<Camera>().enabled = false;

		// On the first call from Start no mask has been saved yet, so restoring would set the main
		// camera's mask to 0.
		if(!init)
		{
			Camera.main.cullingMask = oldCullingMask;


			MenuCameraColorScript menuCCS = GetComponentInChildren<MenuCameraColorScript>();
			if(menuCCS != null)
			{
				menuCCS.FadeOut();
			}
		}

		//set after delay so that in LoadLevel Method the state of the GameLevel gets correctly initialized (see Madlevelcommand.cs)
		StartCoroutine(DeactivateLevelRootObject(0.5f, false));
	}

	IEnumerator InstantiateLevelSelect()
	{
		yield return new WaitForSeconds(0.5f);

		Transform madLevelRoot = Instantiate(madLevelRootPrefab, new Vector3(0f,0f,0f), Quaternion.identity) as Transform;
		madLevelRoot.parent = gameObject.transform;
	}



	// Update is called once per frame
	void Update () {
	}


}
