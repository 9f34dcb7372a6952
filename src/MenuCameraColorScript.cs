using UnityEngine;
using DG.Tweening;

/// <summary>
/// On the menu camera: its background fades in and out in the current theme's background colour.
/// </summary>
public class MenuCameraColorScript : MonoBehaviour
{
	private Camera menuCamera;

	void Awake()
	{
		menuCamera = GetComponent<Camera>();
	}

	public void FadeIn()
	{
		Color color = ColorConfigScript.instance.theme.colorConfig.background;
		menuCamera.backgroundColor = new Color(color.r, color.g, color.b, 0);
		DOTween.ToAlpha(() => menuCamera.backgroundColor, x => menuCamera.backgroundColor = x, color.a, 0.4f);
	}

	public void FadeOut()
	{
		DOTween.ToAlpha(() => menuCamera.backgroundColor, x => menuCamera.backgroundColor = x, 0, 0.4f);
	}
}
