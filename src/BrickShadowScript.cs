/*
 * Same per-level sprite lookup as the brick sprite loader, but for the shadow: the "_notset" part
 * of the name is swapped for "_shadow" first.
 */
using UnityEngine;

public class BrickShadowScript : MonoBehaviour {

	public static string TAG = "BrickShadowSprite";
	
	private SpriteRenderer spriteRenderer;
	
	private void Awake () {
		spriteRenderer = GetComponent<SpriteRenderer> ();
		transform.tag = TAG;
	}
	
	public void SetSprite(Sprite sprite) {
		// When the loaded scene has no such asset, the passed sprite itself is shown.
		string name = sprite.name.Replace("_notset", "_shadow");
		Sprite ownSprite = Resources.Load<Sprite>("Sprites/Levels/"+Application.loadedLevelName+"/" + name);
		if (ownSprite != null) {
			spriteRenderer.sprite = ownSprite;
		}
		else {
			spriteRenderer.sprite = sprite;
		}
	}
	
	public void Init(Sprite sprite) {
		SetSprite (sprite);
	}
	
	public void TurnSpriteRenderer(bool active) {
	}
	
	private void Start () {
		
	}
	
	private void Update () {
		
	}
}
