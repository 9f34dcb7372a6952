/*
 * Shows and hides the menu button by tweening its image alpha and toggling its Button. It also
 * maps Escape to UIScript.Menu while the menu is open, and to quitting otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MenuButtonScript : MonoBehaviour {
	
	public static MenuButtonScript instance;
	
	private Image image;
	private Button button;
	
	void Awake(){
		instance = this;
		image = GetComponent<Image>();
		button = GetComponent<Button>();
		
		image.DOFade(0,0);
		button.enabled = false;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetKeyDown(KeyCode.Escape)){
			if(GameStateManager.instance.isMenuOpened){
				UIScript.instance.Menu();
			} else {
				Application.Quit();	
			}
		}
		
	}
	
	public void FadeOut(){
		// Killing tweens on the image first stops a running fade-in from overriding this fade-out.
		DOTween.Kill(image);
		
		image.DOFade(0,0.4f);
		button.enabled = false;
	}
	
	public void FadeIn(){
		button.enabled = true;
		// At scene index 0 the button is enabled but its image stays transparent.
		if(image != null && Application.loadedLevel != 0)		
			image.DOFade(0.7f,0.3f).SetEase(Ease.InCirc);
	}
	
	public void StartNextLevel(){
	}
	
}
