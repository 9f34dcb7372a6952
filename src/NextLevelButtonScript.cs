using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NextLevelButtonScript : MonoBehaviour
{
	public static NextLevelButtonScript instance;

	private Image image;
	private Button button;

	void Awake()
	{
		instance = this;
		image = GetComponent<Image>();
		button = GetComponent<Button>();

		// Hidden and not clickable until the level is finished.
		image.DOFade(0, 0);
		button.enabled = false;
	}

	public void FadeIn(float delay)
	{
		DOTween.Kill(image);
		// Clickable once the delayed fade has ended, so the finale steps cannot be skipped.
		image.DOFade(0.7f, 0.3f).SetEase(Ease.InCirc).SetDelay(delay).OnComplete(EnableButton);
	}

	public void FadeOut()
	{
		// Also kills a pending FadeIn, so its EnableButton never runs.
		DOTween.Kill(image);
		image.DOFade(0, 0.4f);
		button.enabled = false;
	}

	private void EnableButton()
	{
		button.enabled = true;
	}
}
