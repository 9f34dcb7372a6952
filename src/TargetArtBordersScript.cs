using UnityEngine;
using System.Collections;

/// <summary>
/// Parent of a level's border sprites (BorderSpriteScript children): when the level is finished
/// they move to their targets, then the target art shows.
/// </summary>
public class TargetArtBordersScript : MonoBehaviour
{
	public static TargetArtBordersScript instance;

	public float animationTime = 2f;

	protected BorderSpriteScript[] borders;

	protected virtual void Awake()
	{
		instance = this;
		borders = GetComponentsInChildren<BorderSpriteScript>();
	}

	public virtual void AnimateBordersOnLevelFinish()
	{
		StartCoroutine(ShowArtAfter(MoveBordersToTargets()));
	}

	public void FadeOutSprites()
	{
		for (int i = 0; i < borders.Length; i++)
		{
			borders[i].FadeOut();
		}
	}

	public void DisableSprites()
	{
		for (int i = 0; i < borders.Length; i++)
		{
			borders[i].DisableSprite();
		}
	}

	/// <summary>
	/// Starts every border's move and returns when the last one ends.
	/// </summary>
	protected float MoveBordersToTargets()
	{
		float endTime = 0;
		for (int i = 0; i < borders.Length; i++)
		{
			borders[i].MoveToTargetPosition(animationTime);
			float time = borders[i].overrideAnimationTime ? borders[i].overridenAnimationTime : animationTime;
			endTime = Mathf.Max(endTime, borders[i].delay + time);
		}
		return endTime;
	}

	private IEnumerator ShowArtAfter(float delay)
	{
		yield return new WaitForSeconds(delay);

		TargetArtScript.instance.ShowArt(1);
		TargetLinesScript.instance.FadeOut(1);
		if (TargetLinesDetailScript.instance != null)
		{
			TargetLinesDetailScript.instance.FadeOut(1);
		}
	}
}
