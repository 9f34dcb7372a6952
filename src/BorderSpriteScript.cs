/*
 * Moves a sprite to a world X/Y set in the Inspector and fades it in or out with DOTween. Awake
 * makes it transparent at once. MoveToTargetPosition then reveals it, either instantly or with a
 * fade that uses the move's duration, ease and delay. FadeOut cancels both and fades it back to
 * zero.
 */
using UnityEngine;
using DG.Tweening;



[System.Serializable]
public class BorderSpriteScript : MonoBehaviour
{
	public static string TAG = "BorderTarget";

	private Vector3 originPosition;
	[SerializeField]
	public float targetPositionX;
	[SerializeField]
	public float targetPositionY;
	private SpriteRenderer spriteRenderer;

	public bool overrideAnimationTime;
	public float overridenAnimationTime;
	public float delay;
	public bool fadeIn;

	public bool disableSpriteOnFinish = true;

	void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.DOFade(0, 0f);
	}

	// Use this for initialization
	void Start()
	{
		originPosition = transform.position;
	}

	//moves target to target position after it has been in default position
	public void MoveToTargetPosition(float animationTime)
	{
		if (!fadeIn)
		{
			spriteRenderer.DOFade(1, 0);
		}

		if (overrideAnimationTime)
		{
			animationTime = overridenAnimationTime;
		}

		
		// Z keeps its current value, so only X and Y are animated.
		transform.DOMove(new Vector3(targetPositionX, targetPositionY, transform.position.z), animationTime).SetEase(Ease.OutExpo).SetDelay(delay);

		if (fadeIn)
		{
			spriteRenderer.DOFade(1, animationTime).SetEase(Ease.OutExpo).SetDelay(delay);
		}


	}
	
	public void DisableSprite()
	{
		if (disableSpriteOnFinish)
		{
			spriteRenderer.enabled = false;
		}
	}

	public void FadeOut()
	{
		transform.DOKill();
		// Killing the running move and fade first stops them from competing with the fade-out.
		spriteRenderer.DOKill();
		spriteRenderer.DOFade(0, 0.5f);
	}

	// Update is called once per frame
	void Update()
	{
		
	}
}
