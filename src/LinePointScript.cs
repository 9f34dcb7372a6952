/*
 * Marks one point on a movement line that bricks move between and can stop at. Awake spawns the
 * visible dot as a child, and Start spawns one child per enabled feature flag and colours them
 * from the theme. The 2D trigger callbacks react to a brick's centre collider: a trigger point
 * asks the brick to stop, and the point records which brick sits on it and where that brick last
 * rested, lights its feature and registers matching line activators with LineActivatorManager.
 * Exit resets occupancy and colours, while LineManagerMachine decides which stacked points are
 * triggers and shows their dots.
 */
using UnityEngine;
using AssemblyCSharpfirstpass;

public class LinePointScript : MonoBehaviour {
	
	public static string TAG = "LinePoint";
	public static string LAYER_NAME = "LinePoints";
	public static string FEATURE_LAYER_NAME = "FeaturePoints";

	/// <summary>
	/// Set on entry or stay of a BrickCenter collider and cleared on its exit; IsBrickOnPoint reads
	/// it.
	/// </summary>
	private bool isBrickOnPoint;
	private bool isBrickCenterOnPointActive;
	
	public BrickBehaviourScript brickOnPoint;

	private SpriteRenderer spriteRenderer;
	/// <summary>
	/// Holds the renderer of whichever feature child Start made last; the rotator and activator
	/// colour setters tint it.
	/// </summary>
	private SpriteRenderer rotatorSpriteRenderer;

	public Sprite normalBrickCenter;
	public Sprite rotatorBrickCenter;
	public Sprite mirrorBrickCenter;
	public Sprite shrinkBrickCenter;
	public Sprite growkBrickCenter;
	public Sprite teleportBrickCenter;

	private GameObject teleportGO;

	public Transform pointToStopMarkerPrefab;
	public Transform featureRotatorPrefab;
	public Transform featureScalerPrefab;
	public Transform featureTeleporterPrefab;
	public Transform featureMirrorHorizontalPrefab;
	public Transform featureMirrorVerticalPrefab;
	public Transform featureLineActivatorPointPrefab;
	public Transform linePointPrefab;

	public bool isRotator;
	public bool isMirrorHorizontal;
	public bool isMirrorVertical;
	public bool isScaler;
	public bool isTeleporter;
	public bool isLineActivator;
	/// <summary>
	/// LineManagerMachine sets this; a stacked point that is not activated gets false and then
	/// never asks bricks to stop.
	/// </summary>
	public bool isTrigger = true;
	public ELineActivatorColor eLineActivatorColor;

	/// <summary>
	/// Shared by all points; each Start writes the same value.
	/// </summary>
	public static LayerMask layerMask;

	private LineActivatorColor lineActivatorColor;
	private float rotatorScale = 2.5f;
	private float mirrorScale = 2.5f;

	/// <summary>
	/// LineManagerMachine reads this when points share a position, and only activated ones stay
	/// triggers.
	/// </summary>
	public bool isActivated = true;

	/// <summary>
	/// Cleared once OnTriggerStay2D handles a brick centre and set back on a centre's exit, so the
	/// stay logic runs at most once per visit.
	/// </summary>
	private bool checkForColorChange = true;

	
	void Awake(){
		// The dot's renderer, not this object's own, is the one coloured and toggled later; Start
		// hides this object's own renderer.
		Transform linePointGO = InstantiateLinePointGO(linePointPrefab);
		spriteRenderer = linePointGO.GetComponent<SpriteRenderer>();
		// Built in Awake from the inspector value, so eLineActivatorColor must be set before the
		// object wakes.
		lineActivatorColor = new LineActivatorColor( eLineActivatorColor );
	}

	// Use this for initialization
	void Start () {
		// One bit at the layer's index, e.g. a layer at index 9 gives 1 << 9 = 512.
		layerMask = 1 << LayerMask.NameToLayer(LAYER_NAME);
		GetComponent<SpriteRenderer>().enabled = false;
		// The flags are independent; if several are set, each spawns a feature and the last one
		// handled here owns rotatorSpriteRenderer.
		if(isRotator){
			Transform featureGO = InstantiateFeatureGO(featureRotatorPrefab);
			rotatorSpriteRenderer = featureGO.GetComponent<SpriteRenderer>();
		}
		if(isMirrorHorizontal){
			Transform featureGO = InstantiateFeatureGO(featureMirrorHorizontalPrefab);
			rotatorSpriteRenderer = featureGO.GetComponent<SpriteRenderer>();
		}
		if(isMirrorVertical){
			// Vertical mirrors reuse the horizontal prefab, and a SetVertical message sent to that
			// child's components switches it.
			Transform featureGO = InstantiateFeatureGO(featureMirrorHorizontalPrefab);
			featureGO.SendMessage("SetVertical");
			rotatorSpriteRenderer = featureGO.GetComponent<SpriteRenderer>();
		}
		if(isScaler){
			GameObject scalerPoint = InstantiateFeatureGO(featureScalerPrefab).gameObject;
			rotatorSpriteRenderer = scalerPoint.GetComponent<SpriteRenderer>();
		}
		if(isTeleporter){
			teleportGO = InstantiateFeatureGO(featureTeleporterPrefab).gameObject;
			rotatorSpriteRenderer = teleportGO.GetComponent<SpriteRenderer>();
		}
		if(isLineActivator){
			GameObject activatorPointGO = InstantiateFeatureGO(featureLineActivatorPointPrefab).gameObject;
			// Copies this point's colour to the spawned activator so both compare the same value.
			activatorPointGO.GetComponentInChildren<LineActivatorPoint>().eLineActivatorColor = eLineActivatorColor;
			rotatorSpriteRenderer = activatorPointGO.GetComponent<SpriteRenderer>();
		}
		// Activator points keep their dot colour and tint the feature child instead.
		if(!isLineActivator){
			SetNormalPointColor();
		}
		else{
			SetLineActivatorColor(true);
		}
	}
	
	private void SetLineActivatorColor(bool active){
		if(active){
			rotatorSpriteRenderer.color = lineActivatorColor.lineColor;
		}
		else{
			rotatorSpriteRenderer.color = lineActivatorColor.lineColor;
		}
	}
	
	private void BlinkOnLevelEnter(GameObject blinkGO){
		if(isLineActivator){
			// Scales the target to a uniform size, a config value times the camera feature ratio,
			// over 0.5 s, with a separate setting for activators, then calls OnBlinkComplete on
			// that object.
			iTween.ScaleTo(blinkGO, iTween.Hash("time", 0.5f, "scale" , new Vector3(FeatureConfig.featureBlinkScaleLineActivator * GameStateManager.instance.cameraRatioFeatures, FeatureConfig.featureBlinkScaleLineActivator * GameStateManager.instance.cameraRatioFeatures, FeatureConfig.featureBlinkScaleLineActivator * GameStateManager.instance.cameraRatioFeatures), "oncomplete", "OnBlinkComplete", "oncompletetarget", blinkGO, "easeType", iTween.EaseType.easeInOutBack));
		}else{
			iTween.ScaleTo(blinkGO, iTween.Hash("time", 0.5f, "scale" , new Vector3(FeatureConfig.featureBlinkScale * GameStateManager.instance.cameraRatioFeatures, FeatureConfig.featureBlinkScale * GameStateManager.instance.cameraRatioFeatures, FeatureConfig.featureBlinkScale * GameStateManager.instance.cameraRatioFeatures), "oncomplete", "OnBlinkComplete", "oncompletetarget", blinkGO, "easeType", iTween.EaseType.easeInOutBack));
		}
	}
	
	private Transform InstantiateLinePointGO(Transform prefab){
		Transform linePointGO = Instantiate(prefab, Vector2.zero, Quaternion.identity) as Transform;
		// Unity appends "(Clone)" to instantiated names; removing it restores the prefab name.
		linePointGO.gameObject.name = linePointGO.gameObject.name.Replace("(Clone)", string.Empty);
		linePointGO.parent = transform;
		linePointGO.localPosition = Vector2.zero;
		// Only the dot scales with the camera feature ratio; feature children keep the prefab
		// scale.
		linePointGO.localScale = linePointGO.localScale * GameStateManager.instance.cameraRatioFeatures;
		return linePointGO;
	}
	
	private Transform InstantiateFeatureGO(Transform prefab){
		Transform featureGO = Instantiate(prefab, Vector2.zero, Quaternion.identity) as Transform;
		featureGO.gameObject.name = featureGO.gameObject.name.Replace("(Clone)", string.Empty);
		featureGO.parent = transform;
		featureGO.localPosition = Vector2.zero;
		// Features, unlike the dot, are registered with GlobalFeatureManager.
		GlobalFeatureManager.instance.AddFeatureToList(featureGO.gameObject);
		return featureGO;
	}
	
	public int GetFeatureType(){
		// Flags are checked in this order, so the first set flag wins; line activators and plain
		// points give -1.
		if(isRotator){
			return BrickFeatureManager.ROTATOR;
		}
		if(isScaler){
			return BrickFeatureManager.SCALER;
		}
		if(isMirrorHorizontal){
			return BrickFeatureManager.MIRROR_HORIZONTAL;
		}
		if(isMirrorVertical){
			return BrickFeatureManager.MIRROR_VERTICAL;
		}
		if(isTeleporter){
			return BrickFeatureManager.TELEPORTER;
		}
		return -1;
	}
	
	public GameObject GetTeleportGO(){
		return teleportGO;
	}

	public Transform GetPointToStopMarkerPrefab(){
		return pointToStopMarkerPrefab;
	}

	public void ToggleSpriteRenderer(bool enable){
		// Acts on the dot's renderer, not this object's own.
		spriteRenderer.enabled = enable;
	}
	
	private void SetBrickOnLinePointColor(){
		if(!isLineActivator){
			spriteRenderer.color = ColorConfigScript.instance.theme.colorConfig.brickCenterInactive;
		}
	}
	
	private void SetNormalPointColor(){
		if(!isLineActivator){
			spriteRenderer.color = ColorConfigScript.instance.theme.colorConfig.linePoint;
		}
	}
	
	private void SetActiveRotatorColor(){
		if(rotatorSpriteRenderer != null && !isLineActivator){
			if(C.D)
				Debug.Log("ACTIVATE ROTATOR COLOR");
			rotatorSpriteRenderer.color = ColorConfigScript.instance.theme.colorConfig.rotatorActive;
		}
	}
	
	private void SetNormalRotatorColor(){
		if(rotatorSpriteRenderer != null && !isLineActivator){
			rotatorSpriteRenderer.color = ColorConfigScript.instance.theme.colorConfig.rotatorInactive;
		}
	}
	
	private void Update () {
		
	}
	
	void OnTriggerEnter2D(Collider2D other){
		if(isTrigger){
			// Only a brick's centre collider, found by name, counts here; its parent must carry
			// BrickBehaviourScript.
			if(other.name.Contains("BrickCenter")){
				BrickBehaviourScript brick = other.transform.parent.GetComponent<BrickBehaviourScript>();
				// A trigger point asks a non-rotating brick to stop here; this runs before the
				// mirror-collider check below, so it applies to mirror colliders too.
				if(!brick.IsRotating()){
					brick.HandleBrickStopAtMiddleTargetPoint(transform, other.transform); //HANDLE OVERSHOOTING
				}
			}
		}

		if(other.name.Contains("BrickCenter")){	
			// Mirror colliders are not recorded as occupying the point.
			if(other.transform.parent.GetComponent<BrickBehaviourScript>().isBrickMirrorCollider)
				return;

			isBrickOnPoint = true;
			brickOnPoint = other.transform.parent.GetComponent<BrickBehaviourScript>();
			// Grouped bricks report to their parent container, and the resting point is saved only
			// when neither brick nor container is moving, so a brick passing through leaves
			// lastBrickPosition unchanged.
			if(brickOnPoint.isInGroup){
				BrickBehaviourScript brickContainer = brickOnPoint.transform.parent.GetComponent<BrickBehaviourScript>();
				if(!brickOnPoint.IsMoving() && !brickContainer.IsMoving()){
					brickContainer.lastBrickPosition = transform;
				}
			}else{
				if(!brickOnPoint.IsMoving()){
					brickOnPoint.lastBrickPosition = transform;
				}
			}
			isBrickCenterOnPointActive = other.transform.GetComponent<BrickCenterScript>().isRendererActive;
			// Only one feature colour is lit, checked in teleporter, rotator, mirror, scaler
			// order.
			if(isTeleporter){
				GetComponentInChildren<TeleportPointScript>().SetActiveColor();
			}else if(isRotator){
				GetComponentInChildren<RotatorPointScript>().SetActiveColor();
			}else if(isMirrorVertical || isMirrorHorizontal){
				GetComponentInChildren<MirrorPointScript>().SetActiveColor();
			}else if(isScaler){
				GetComponentInChildren<ScalerPointScript>().SetActiveColor(true);
			}
			
			// A brick whose scaler targets shrinking makes a scaler point show its grow sprite,
			// and the reverse for other bricks; nothing changes while the brick is scaling.
			if(other.transform.parent.GetComponent<BrickScaler>().IsScaleShrinkTarget()){
				if(isScaler && !other.transform.parent.GetComponent<BrickScaler>().IsScaling()){
					GetComponentInChildren<ScalerPointScript>().SetScalerToGrowSprite();
				}
			}else{
				if(isScaler && !other.transform.parent.GetComponent<BrickScaler>().IsScaling()){
					GetComponentInChildren<ScalerPointScript>().SetScalerToShrinkSprite();
				}
			}
			
			if(isLineActivator){
				// The activator is registered once for each entry in the centre's colour list that
				// equals this point's colour; with no list, the centre's single colour is
				// compared.
				if(other.transform.GetComponent<BrickCenterScript>().isLineActivator){
					ELineActivatorColor[] eLineActivatorColors = other.transform.GetComponent<BrickCenterScript>().eLineActivatorColors;
					if(eLineActivatorColors != null && eLineActivatorColors.Length > 0){
						for(int i=0; i<eLineActivatorColors.Length; i++){
							if(eLineActivatorColor == eLineActivatorColors[i]){
								LineActivatorManager.instance.AddActiveLineActivator(GetComponentInChildren<LineActivatorPoint>());
							}
						}
					}else{
						if(eLineActivatorColor == other.transform.GetComponent<BrickCenterScript>().eLineActivatorColor){
							LineActivatorManager.instance.AddActiveLineActivator(GetComponentInChildren<LineActivatorPoint>());
						}
					}
				}
			}
		}
	}
	
	void OnTriggerStay2D(Collider2D other){
		// Repeats the enter bookkeeping at most once per visit, without the stop request or the
		// scaler sprite change.
		if(checkForColorChange){
			if(other.name.Contains("BrickCenter")){	
				if(other.transform.parent.GetComponent<BrickBehaviourScript>().isBrickMirrorCollider)
					return;
				// Cleared before the work and shared by all colliders, so a second centre staying
				// here is ignored until an exit.
				checkForColorChange = false;
				isBrickOnPoint = true;
				brickOnPoint = other.transform.parent.GetComponent<BrickBehaviourScript>();
				if(brickOnPoint.isInGroup){
					BrickBehaviourScript brickContainer = brickOnPoint.transform.parent.GetComponent<BrickBehaviourScript>();
					if(!brickOnPoint.IsMoving() && !brickContainer.IsMoving()){
						brickContainer.lastBrickPosition = transform;
					}
				}else{
					if(!brickOnPoint.IsMoving()){
						brickOnPoint.lastBrickPosition = transform;
					}
				}
				isBrickCenterOnPointActive = other.transform.GetComponent<BrickCenterScript>().isRendererActive;
				if(isTeleporter){
					GetComponentInChildren<TeleportPointScript>().SetActiveColor();
				}else if(isRotator){
					GetComponentInChildren<RotatorPointScript>().SetActiveColor();
				}else if(isMirrorVertical || isMirrorHorizontal){
					GetComponentInChildren<MirrorPointScript>().SetActiveColor();
				}else if(isScaler){
					GetComponentInChildren<ScalerPointScript>().SetActiveColor(true);
				}
				
				if(isLineActivator){
					if(other.transform.GetComponent<BrickCenterScript>().isLineActivator){
						ELineActivatorColor[] eLineActivatorColors = other.transform.GetComponent<BrickCenterScript>().eLineActivatorColors;
						if(eLineActivatorColors != null && eLineActivatorColors.Length > 0){
							for(int i=0; i<eLineActivatorColors.Length; i++){
								if(eLineActivatorColor == eLineActivatorColors[i]){
									LineActivatorManager.instance.AddActiveLineActivator(GetComponentInChildren<LineActivatorPoint>());
								}
							}
						}else{
							if(eLineActivatorColor == other.transform.GetComponent<BrickCenterScript>().eLineActivatorColor){
								LineActivatorManager.instance.AddActiveLineActivator(GetComponentInChildren<LineActivatorPoint>());
							}
						}
					}
				}
			}
		}
	}

	void OnTriggerExit2D(Collider2D other){
		// Any BrickCenter exit, mirror collider or not, clears occupancy and re-arms the stay
		// check.
		if(other.name.Contains("BrickCenter")){
			checkForColorChange = true;
			isBrickOnPoint = false;
			brickOnPoint = null;
			isBrickCenterOnPointActive = false;
		}
		
		// The brick's own tagged collider, not its centre, restores colours; it must carry
		// BrickMirror, and feature colours stay lit while that brick rotates.
		if(other.CompareTag(BrickBehaviourScript.TAG)){
			SetNormalPointColor();
			if(!other.transform.GetComponent<BrickMirror>().IsRotating()){
				if(isTeleporter){
					GetComponentInChildren<TeleportPointScript>().SetInactiveColor();
				}else if(isRotator){
					GetComponentInChildren<RotatorPointScript>().SetInactiveColor();
				}else if(isMirrorVertical || isMirrorHorizontal){
					GetComponentInChildren<MirrorPointScript>().SetInactiveColor();
				}else if(isScaler){
					GetComponentInChildren<ScalerPointScript>().SetInactiveColor(true);
				}
				// Removal checks only that the brick's centre is an activator, not that its colour
				// matched this point.
				if(isLineActivator && other.transform.GetComponentInChildren<BrickCenterScript>().isLineActivator){
					LineActivatorManager.instance.RemoveActiveLineActivator(GetComponentInChildren<LineActivatorPoint>());
				}	
			}
		}
	}
	
	public void FadeOut(){
		// Fades this object through iTween over 0.5 s with easeInOutBack.
		iTween.FadeTo(gameObject, iTween.Hash("time", 0.5f, "alpha", 1.0f, "amount", 0.0f, "easeType", iTween.EaseType.easeInOutBack));
	}
	
	public bool IsBrickOnPoint(){
		return isBrickOnPoint;
	}
	
	public bool IsBrickCenterOnPointActive(){
		// True only while a brick is on the point and its centre's renderer was active when the
		// brick was recorded.
		return isBrickOnPoint && isBrickCenterOnPointActive;
	}
}
