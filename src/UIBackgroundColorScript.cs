/*
 * Fades a background sprite and its parent camera in and out with DOTween over one second each.
 * FadeIn turns both on, fades to opaque, then starts the game through BootstrapScript or a new
 * level through UIScript, as chosen by the stored flag. FadeOut fades to transparent, then turns
 * both off and shows the menu button.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Object = System.Object;
using Random = UnityEngine.Random;

public class UIBackgroundColorScript : MonoBehaviour
{
	private SpriteRenderer spriteRenderer;
	public static UIBackgroundColorScript instance;
	private Camera camera;
	private bool isBootstrap;

	void Awake()
	{
		instance = this;
		camera = GetComponentInParent<Camera>();
		spriteRenderer = GetComponent<SpriteRenderer>();
		Create2PixelTexture();
	}
	
	void Start ()
	{	
	}

	void Update ()
	{	
	}

	public void FadeOut()
	{
		spriteRenderer.DOFade(0, 1f).OnComplete(DisableSpriteRenderer);
	}

	private void DisableSpriteRenderer()
	{
		camera.enabled = false;
		spriteRenderer.enabled = false;
		UIScript.instance.ShowMenuButton();
	}
	
	public void FadeIn(bool isBootstrapLocal)
	{
		// Stored because the choice is read only when the fade completes.
		isBootstrap = isBootstrapLocal;
		camera.enabled = true;
		spriteRenderer.enabled = true;
		spriteRenderer.DOFade(1, 1f).OnComplete(StartNewLevel);
	}
	
	private void StartNewLevel()
	{
		if (isBootstrap)
		{
			BootstrapScript.instance.StartGameCo();
		}
		else
		{
			UIScript.instance.StartNewLevelCo();
		}
	}

	private void Create2PixelTexture()
	{
		var texture = new Texture2D(1, 2,TextureFormat.ARGB32,false);
		texture.SetPixel(0,0,ColorConfigScript.instance.theme.colorConfig.background);
		texture.Apply();

		// The rect covers only pixel (0,0), the one set to the theme background color, so the
		// sprite is a single one-unit pixel.
		Sprite s = Sprite.Create(texture,new Rect(0,0,1,1),new Vector2(0.5f,0.5f),1);
		GetComponentInChildren<SpriteRenderer>().sprite = s;
	}
}
