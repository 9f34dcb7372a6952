/*
 * Publishes a single instance in Awake and, after Start gathers the child SpriteRenderers, can
 * disable them all or fade each to zero alpha over the given time with DOTween's default ease.
 */
using UnityEngine;
using DG.Tweening;

public class TargetLinesScript : MonoBehaviour {

	public static TargetLinesScript instance;
	private SpriteRenderer[] spriteRenderers;
	
	void Awake () {
		instance = this;
	}
	void Start () {
		// Renderers are collected only once here; children added afterwards are ignored.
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
			spriteRenderers[i].DOFade(0, time);
		}
	}
}
