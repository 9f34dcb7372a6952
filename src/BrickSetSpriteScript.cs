/*
 * Shows a level-specific version of a brick sprite if one exists, falls back to the given sprite,
 * and tags its object in Awake.
 */
using UnityEngine;

public class BrickSetSpriteScript : MonoBehaviour {

	public static string TAG = "BrickSetSprite";

	private SpriteRenderer spriteRenderer;

	private void Awake () {
		spriteRenderer = GetComponent<SpriteRenderer> ();
		transform.tag = TAG;
	}

	public void SetSprite(Sprite sprite) {
		// Drops the "_notset" part and loads Sprites/Levels/<loaded scene name>/<name> from
		// Resources. A missing asset gives null, and the passed sprite is used instead.
		string name = sprite.name.Replace("_notset", string.Empty);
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
		spriteRenderer.enabled = active;
	}

	private void Start () {
	
	}

	private void Update () {
	
	}
	
}
