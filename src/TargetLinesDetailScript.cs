/*
 * Publishes a single instance in Awake and, once Start has gathered the child SpriteRenderers, can
 * disable them or fade each to zero alpha. The fade uses an OutCirc ease, so most of the change
 * happens early.
 */
using UnityEngine;
using DG.Tweening;

public class TargetLinesDetailScript : MonoBehaviour {

	public static TargetLinesDetailScript instance;
	private SpriteRenderer[] spriteRenderers;
	
	void Awake () {
		instance = this;
	}
	void Start () {
		// The list is captured once here, so renderers added later are not affected.
		spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>();
	}
	
	void Update () 
	{
		
	}
	
	public void DisableSpriteRenderer()
	{
		for (var i = 0; i < spriteRenderers.Length; i++) 
		{
			spriteRenderers[i].enabled = false;
		}
	}
	public void FadeOut(float time)
	{
		for (var i = 0; i < spriteRenderers.Length; i++) 
		{			
			spriteRenderers[i].DOFade(0, time).SetEase(Ease.OutCirc);
		}
	}
}
