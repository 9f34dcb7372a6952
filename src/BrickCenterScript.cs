using UnityEngine;
using DG.Tweening;
using AssemblyCSharpfirstpass;

/// <summary>
/// The center point of a brick (a child named "BrickCenter" with a small trigger). Its collider
/// stops a sliding brick on line points; a line activator center carries its activator colours.
/// A center whose join line is joined along its whole length turns inactive.
/// </summary>
public class BrickCenterScript : MonoBehaviour {

	public static string TAG = "BrickCenter";

	public bool isRendererActive = true;

	public bool isLineActivator;
	public ELineActivatorColor eLineActivatorColor;
	public ELineActivatorColor[] eLineActivatorColors;

	private SpriteRenderer spriteRenderer;

	private void Awake () {
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	// Colours come from the theme, which is ready once every Awake has run.
	private void Start () {
		if (isLineActivator) {
			spriteRenderer.color = new LineActivatorColor(eLineActivatorColor).lineColor;
		} else {
			spriteRenderer.color = ColorConfigScript.instance.theme.colorConfig.brickCenterActive;
		}
	}

	public bool IsCenterActive() {
		return isRendererActive;
	}

	public void FadeOut() {
		spriteRenderer.DOFade(0f, 1f);
	}

	/// <summary>
	/// A blink: out over time and back in, marking the center a turn starts from.
	/// </summary>
	public void FadeOutDO(float time) {
		spriteRenderer.DOKill();
		spriteRenderer.DOFade(0f, time).SetLoops(2, LoopType.Yoyo);
	}

	/// <summary>
	/// The brick is covered along its whole join line: its center no longer moves or turns the
	/// group, so a group picks another active center and shows that one's moves.
	/// </summary>
	public void DisableAfterFullConnection() {
		isRendererActive = false;
		spriteRenderer.enabled = false;
		BrickGroupParent brickGroupParent = GetComponentInParent<BrickGroupParent>();
		if (brickGroupParent != null && brickGroupParent.UpdateCenterPointToMove()) {
			brickGroupParent.GetComponent<BrickBehaviourScript>().GrowPossibleLines();
		}
	}
}
