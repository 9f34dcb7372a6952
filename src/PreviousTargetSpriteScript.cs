using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class PreviousTargetSpriteScript : MonoBehaviour
{

	public static PreviousTargetSpriteScript instance;
	private Image image;
	private Button button;

	void Awake()
	{
		instance = this;
		image = GetComponent<Image>();
		button = GetComponent<Button>();

		// Zero duration hides the arrow at once; disabling the button stops clicks on the
		// invisible arrow.
		image.DOFade(0, 0);
		button.enabled = false;
	}
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}


	public void FadeOut()
	{
		image.DOFade(0, 0.4f);
		button.enabled = false;
	}

	public void FadeIn()
	{
		// Clickable as soon as the fade starts, not after it ends.
		button.enabled = true;
		image.DOFade(0.7f, 0.7f).SetEase(Ease.InCirc);
		// -1 loops forever, yo-yoing the scale to 1.9 every 1.7 s; the loop of an earlier FadeIn
		// is killed first.
		transform.DOKill();
		transform.DOScale(1.9f, 1.7f).SetLoops(-1, LoopType.Yoyo);
	}
	public void StartNextLevel()
	{
	}


}
