/*
 * Turns single-pointer mouse or touch input into messages sent to brick objects, from LateUpdate
 * once the game state allows play. While the button is held, it first looks for a teleport point
 * or rotator-menu button under the pointer. If neither is found, it linecasts from the press point
 * to the pointer to find the touched brick, then either sends the down messages or, after enough
 * movement, starts line dragging. On release it teleports, handles the rotator menu, or times the
 * hold to classify a click, passing tap counting to the singleOrDouble coroutine. Brick fields and
 * flags persist across the frames of one press and are cleared on release.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using MadLevelManager;

// Universal input detector Prototyping
public class OnTouchDownMy : MonoBehaviour {

	public static OnTouchDownMy instance;

	/// <summary>
	/// lastTouchedBrick is what the drag linecast found, selectedBrick the brick receiving messages
	/// for this press, and selectedPrioBrick the candidate whose center sets
	/// foundBrickMousePosition; the release clean-up nulls all three.
	/// </summary>
	public Transform lastTouchedBrick;
	public Transform selectedBrick;
	public Transform selectedPrioBrick;
	
	/// <summary>
	/// World-space press point and start of the drag linecast; the release clean-up puts it back to
	/// Vector2.up, the same (0,1,0) it starts with.
	/// </summary>
	private Vector3 initMousePosition = Vector2.up;

	/// <summary>
	/// Position passed with the down, teleport-check and double-click messages: the rounded center
	/// of the chosen brick when its center is active, otherwise the raw pointer position.
	/// </summary>
	private Vector3 foundBrickMousePosition = Vector2.up;

	/// <summary>
	/// Time.time at the press. On release, Time.time minus this is compared with the click limits:
	/// a press at 5.0 s released at 5.2 s gives 0.2, which lies between 0.01 and 100.6 and counts
	/// as a short click.
	/// </summary>
	private float temps ;
	private float longClickTime = 100.6f; // value in seconds
	private float shortClickTime = 0.01f;
	/// <summary>
	/// Seconds singleOrDouble waits before reading touchCount, so a second counted release within
	/// 0.3 s makes a double tap.
	/// </summary>
	private float doubleClickTime = 0.3f;
	/// <summary>
	/// World-unit distance from the press point beyond which, with a brick selected, the press
	/// becomes a line drag instead of a click.
	/// </summary>
	private float shortClickDistance = 0.9f;
	
	private bool click;
	
	/// <summary>
	/// Whether the release may count as a click; dragging and rotator-menu handling clear it, and
	/// it is set again when a brick gets its down message or the release clean-up runs.
	/// </summary>
	private bool isClickable = true;
	
	/// <summary>
	/// Method names invoked with SendMessage on bricks; with Unity's default options a missing
	/// receiver logs an error, so renaming one needs the matching method renamed too.
	/// </summary>
	private string onShortClickMsg = "OnShortClick";
	private string onMouseUpMsg = "OnMouseUpMSG";
	private string onDoubleClickMsg = "OnDoubleClick";
	private string onRealDoubleClickMsg = "OnRealDoubleClick";
	private string touchCanceledMsg = "TouchCanceled";
	private string onMouseDownMsg = "OnMouseDownMsg";
	
	private string startSearchForLineMsg = "StartSearchForLine";
	private string onCheckForTeleportMsg = "OnCheckForTeleport";
	private string resetPossibleMoveSelectionMsg = "ResetPossibleMoveSelection";
	
	public LayerMask outlineLayers;
	public LayerMask ignoreLayers;
	public LayerMask teleportIgnoreLayers;
	public LayerMask rotatorContextMenuIgnoreLayers;
	
	/// <summary>
	/// True between presses and set false once a brick is found, so later frames of the same press
	/// keep that brick; a release sets it back to true.
	/// </summary>
	private bool searchForBrick = true;

	private BrickTeleportManager brickTeleportManager;
	private Transform teleportTarget;
	private Transform lastTeleportTarget;
	private bool wasTeleportTargetActive;
	
	private Transform rotatorTargetLR;
	
	public bool isRotatorContextMenuVisible;
	public RotatorContextMenuScript rotatorContextMenu;
	
	/// <summary>
	/// Set when this release closed the rotator menu without choosing a button; the clean-up then
	/// sends OnDoubleClick to the selected brick unless that brick opened the menu.
	/// </summary>
	private bool didCloseOtherRotatorContextMenu;

	private static int bricksLayer = 10;
	
	void Awake() {
		instance = this;
	}
	
	void Start () {
		// Masks are rebuilt from layer names at start, replacing inspector values. Each use passes
		// them as the LinecastAll layerMask, so only colliders on these layers are reported, even
		// for the masks with ignore in their names.
		outlineLayers = (1 << LayerMask.NameToLayer(OutlineCreator.LAYER_NAME)) | (1 << LayerMask.NameToLayer(BrickBehaviourScript.LAYER_NAME));
		ignoreLayers = (1 << LayerMask.NameToLayer(BrickBehaviourScript.LAYER_NAME));
		teleportIgnoreLayers = (1 << LayerMask.NameToLayer(TeleportPointScript.LAYER_NAME));
		rotatorContextMenuIgnoreLayers = (1 << LayerMask.NameToLayer(RotatorLeftRightScript.LAYER_NAME));
		brickTeleportManager = GameObject.Find("LineManagerMachine").GetComponent<BrickTeleportManager>();
	}
	
	private Input input;
	
	/// <summary>
	/// Releases counted as taps; singleOrDouble reads and resets it after doubleClickTime.
	/// </summary>
	private int touchCount;
	
	void LateUpdate () {

		// Outside play (level finished, menu open or not ready), a press only plays the touch
		// sound, and only while the menu is open.
		if(GameStateManager.instance.isLevelFinished || GameStateManager.instance.isMenuOpened || !GameStateManager.instance.isGameReadyToPlay){
			
			if (Input.GetMouseButton (0) && Input.touchCount < 2) {
				if( Input.GetMouseButtonDown (0)  && GameStateManager.instance.isMenuOpened ){
					MasterAudio.PlaySound(AudioConfig.CLIP_INIT_TOUCH);
				}
			}			
			
			return;
		}
		
		// While a teleport runs, nothing is processed, releases included.
		if (brickTeleportManager.isTeleporting) {
			return;
		}
		
		// Catch Mouse Button Down.
		if (Input.GetMouseButton (0) && Input.touchCount < 2) {
			
			if (Input.GetMouseButtonDown (0)) {
				
				// Captured only on the press frame, so the linecast below spans the whole drag
				// from where it began.
				initMousePosition = Camera.main.ScreenToWorldPoint ( Input.mousePosition);
				
				click = true;
				temps = Time.time;
				
				MasterAudio.PlaySound(AudioConfig.CLIP_INIT_TOUCH);
			}
			
			Vector3 mousePosition = Camera.main.ScreenToWorldPoint ( Input.mousePosition );
			
			// this is for the game type specific 
			// if the Brick is on a Teleport Target Point (there it will be a teleportTarget)
			if (brickTeleportManager.IsTeleportingMode()){
				
				float distanceToTarget = 1000;
				// A linecast whose start and end are the same point reports colliders under the
				// pointer. The 1000 start distance lets any hit accepted by CanTeleportTo replace
				// a farther one, so the closest allowed point wins.
				RaycastHit2D[] hits =Physics2D.LinecastAll(mousePosition,mousePosition, teleportIgnoreLayers);
				bool hasFoundTarget = false;
				bool hasFoundSomething = false;
				for (int i = 0; i < hits.Length; ++i) {
					if(hits[i].transform != null && !hasFoundTarget){
						
						float newDistance = Vector2.Distance(hits[i].transform.position, mousePosition);
						
						if(newDistance  < distanceToTarget){
							
							if(brickTeleportManager.CanTeleportTo( hits[i].transform) ) {
								distanceToTarget = newDistance; 
								if(teleportTarget == null){
									lastTeleportTarget = teleportTarget;
								}
								
								teleportTarget = hits[i].transform;
								hasFoundSomething = true;
								wasTeleportTargetActive = true;	
							}
						}
					}
				}
				
				// Comparing with lastTeleportTarget makes the highlight and the move-selection
				// reset run once per change of target, not on every frame the pointer stays on it.
				if ( hasFoundSomething && teleportTarget != lastTeleportTarget ) {
					
					if(selectedBrick != null){
						brickTeleportManager.TeleportsToActiveState(teleportTarget);
						teleportTarget.GetComponent<TeleportPointScript>().HighlightPotentialTarget();
						selectedBrick.gameObject.SendMessage(resetPossibleMoveSelectionMsg);
					}
					
					lastTeleportTarget = teleportTarget;
				} else {
					// Leaving all targets clears the active teleport state once, guarded by
					// wasTeleportTargetActive.
					if(!hasFoundSomething && wasTeleportTargetActive){
						wasTeleportTargetActive = false;
						brickTeleportManager.TeleportsToActiveState(null);
						teleportTarget = null;
						lastTeleportTarget = teleportTarget;
					}
				}
				
			}
			// With the rotator menu open and no brick selected, the last rotator button under the
			// pointer becomes the target; any rotator or teleport target skips the brick search
			// below.
			if(isRotatorContextMenuVisible && selectedBrick == null){
				RaycastHit2D[] hits =Physics2D.LinecastAll(mousePosition,mousePosition, rotatorContextMenuIgnoreLayers);
				bool hasFoundSomething = false;
				for (int i = 0; i < hits.Length; ++i) {
					if(hits[i].transform != null){
						rotatorTargetLR = hits[i].transform;
						hasFoundSomething = true;
					}
				}
				if(!hasFoundSomething){
					rotatorTargetLR = null;
				}
			}
			
			
			
			
			// if its not in teleport mode 
			if( teleportTarget == null && rotatorTargetLR == null ){
				
				bool hasBrickBeenFound = false;
				bool selectedBrickWasSet = false;
				bool outlineWasFound = false;
				bool brickBeenFoundForLastTouched = false;
				
				// Linecast from the press point to the current pointer, so bricks crossed anywhere
				// along the drag are candidates.
				RaycastHit2D[] hits =Physics2D.LinecastAll(initMousePosition,mousePosition,outlineLayers);
				
				bool hasBricks = false;
				int subLinesCount = 0;
				
				float minValue = 1000;
				
				if(searchForBrick){
					for (int i = 0; i < hits.Length; ++i) {
						if(hits[i].transform != null){
							
							// A brick hit that is not a center and not grouped sets
							// lastTouchedBrick. A hit that is not a group parent replaces
							// selectedPrioBrick unless one of the two is the other's parent, so a
							// child and its parent do not displace each other.
							if(hits[i].collider.CompareTag(BrickBehaviourScript.TAG)){
								if(! hits[i].collider.CompareTag( BrickCenterScript.TAG ) 
								   && !hits[i].collider.transform.GetComponent<BrickBehaviourScript>().IsInGroup()  ){
									
									if(lastTouchedBrick != null){
										lastTouchedBrick = hits[i].transform;
										hasBrickBeenFound = true;
										brickBeenFoundForLastTouched = true;
									} else {
										lastTouchedBrick = hits[i].transform;
										hasBrickBeenFound = true;
										brickBeenFoundForLastTouched = true;
									}
									
								}
								
								if(!hits[i].collider.transform.GetComponent<BrickBehaviourScript>().IsGroupParentScript()){
									
									if(selectedPrioBrick != null){
										if(!hits[i].collider.transform.gameObject.GetInstanceID().Equals(selectedPrioBrick.parent.gameObject.GetInstanceID())){
											if(!selectedPrioBrick.gameObject.GetInstanceID().Equals(hits[i].collider.transform.parent.gameObject.GetInstanceID()) ){
												selectedPrioBrick = hits[i].collider.transform;
											}
										}
									} else {
										selectedPrioBrick = hits[i].collider.transform;
									}
								}
							}
							
							
							// Outline hits count only until an ungrouped, non-center brick
							// collider was hit in this loop. Among them, the hit point nearest its
							// brick's rounded center wins: distances 0.8 then 0.3 leave minValue
							// at 0.3 and the second outline as lastTouchedBrick.
							if(!brickBeenFoundForLastTouched){
								if(hits[i].collider.CompareTag(OutlineCreator.TAG) ){
									if(! hits[i].collider.transform.GetComponentInParent<BrickBehaviourScript>().IsInGroup()   ){
										float distanceToMiddle = Vector2.Distance( hits[i].point   ,MovementLineScript.RoundVectorToOneDecimal( hits[i].collider.transform.parent.GetComponentInChildren<BrickCenterScript>().transform.position) );
										
										// only the Brick with the smallest midpoint will be used.
										if(distanceToMiddle < minValue ){
											minValue = distanceToMiddle;
											if(lastTouchedBrick != null){
												lastTouchedBrick = hits[i].transform;
												hasBrickBeenFound = true;
											} else {
												lastTouchedBrick = hits[i].transform;
												hasBrickBeenFound = true;
											}
											
											if(!hits[i].collider.transform.GetComponentInParent<BrickBehaviourScript>().IsGroupParentScript() ){
												
												if(selectedPrioBrick != null){
													if(!hits[i].collider.transform.parent.gameObject.GetInstanceID().Equals(selectedPrioBrick.parent.gameObject.GetInstanceID())){
														if(!selectedPrioBrick.gameObject.GetInstanceID().Equals(hits[i].collider.transform.parent.parent.gameObject.GetInstanceID()) ){
															selectedPrioBrick = 
																hits[i].collider.transform.parent;
														}
													}
												} else {
													selectedPrioBrick = hits[i].collider.transform.parent;
												}
											}
										}
									}
									
									subLinesCount++;
								}
							}
						}
					}
				}
				
				// reset the SearchForBrick so that the initLevel Midpoints dont count
				if(hasBrickBeenFound){
					searchForBrick = false;
				}
				
				// Moving more than shortClickDistance from the press with a brick selected starts
				// line search on it, closes any rotator menu and stops the release from counting
				// as a click.
				if(Vector2.Distance(initMousePosition, mousePosition) > shortClickDistance && selectedBrick != null){
					
					selectedBrick.gameObject.SendMessage(startSearchForLineMsg);
					
					if(isRotatorContextMenuVisible){
						isRotatorContextMenuVisible = false;
						if(rotatorContextMenu != null){
							rotatorContextMenu.Hide();
						}
						rotatorTargetLR = null;
					}
					
					
					
					isClickable = false;
					
					rotatorTargetLR = null;

					outlineWasFound = true;
					isClickable = false;
				}
				
				// Without a drag, the first found brick becomes the selection. The down messages
				// go out only in the frame the search found a brick, which happens at most once
				// per press since the search then stops.
				if(!outlineWasFound){
					if(selectedBrick == null){
						selectedBrick = lastTouchedBrick;
						selectedBrickWasSet = true;
					}
					
					// the Brick can be Dragged again
					if(hasBrickBeenFound){
						
						// The prio brick's center takes precedence over the selected brick's, and
						// an inactive center falls back to the pointer; OnCheckForTeleport is sent
						// before the down message.
						if(selectedBrick != lastTouchedBrick || selectedBrickWasSet ){
							if(selectedPrioBrick != null){
								if(selectedPrioBrick.GetComponentInChildren<BrickCenterScript>().IsCenterActive() ){
									foundBrickMousePosition = MovementLineScript.RoundVectorToOneDecimal( selectedPrioBrick.GetComponentInChildren<BrickCenterScript>().transform.position);
								} else {
									foundBrickMousePosition = mousePosition;
								}
								
							} else {
								if( selectedBrick.GetComponentInChildren<BrickCenterScript>().IsCenterActive() ){
									foundBrickMousePosition = MovementLineScript.RoundVectorToOneDecimal( selectedBrick.GetComponentInChildren<BrickCenterScript>().transform.position);
								} else {
									foundBrickMousePosition = mousePosition ;
								}
							}
							
							
							
							selectedBrick.gameObject.SendMessage(onCheckForTeleportMsg, foundBrickMousePosition);
							isClickable = true;
							selectedBrick.gameObject.SendMessage(onMouseDownMsg, foundBrickMousePosition );
							
							MasterAudio.PlaySound(AudioConfig.CLIP_CLICK);
						} else {
						}
						
					}
					
				}
			} 
		}

		// A release re-enables brick search, then is handled as a teleport, a rotator-menu action
		// or a possible click, in that priority.
		if (Input.GetMouseButtonUp (0)) {
			
			searchForBrick = true;

			
			// Helper To make no drag detection Possible 
			click = false;
			
			bool shouldPerformClickCheck = true;
			
			// Releasing on a teleport target performs the teleport and skips the click check.
			if( brickTeleportManager.IsTeleportingMode() && teleportTarget != null){
				brickTeleportManager.TeleportTo(teleportTarget);
				teleportTarget = null;
				shouldPerformClickCheck = false;
				lastTouchedBrick = null;
			} else if(brickTeleportManager.IsTeleportingMode() && teleportTarget == null){
				// With no brick selected, releasing away from every target leaves teleport mode by
				// resetting both managers.
				if(selectedBrick == null){
					brickTeleportManager.Reset();
					GlobalFeatureManager.instance.Reset();
				}
				
				shouldPerformClickCheck = true;
			} else if(isRotatorContextMenuVisible){
				// A rotator button under the pointer gets the click; otherwise the menu closes.
				// Either way this release is not a brick click.
				if(rotatorTargetLR != null){
					rotatorTargetLR.GetComponent<RotatorLeftRightScript>().HandleClick();
					rotatorTargetLR = null;
					isClickable = false;
				} else {
					isRotatorContextMenuVisible = false;
                    if(rotatorContextMenu != null){
						rotatorContextMenu.Hide();
					}
					didCloseOtherRotatorContextMenu = true;
					
					isClickable = false;
					rotatorTargetLR = null;
				}
			}
			
			// check if brick was clicked
			if(isClickable && shouldPerformClickCheck){
				
				// No layer mask is passed here, so the default raycast layers are tested at the
				// release point.
				RaycastHit2D[] hits =Physics2D.LinecastAll(Camera.main.ScreenToWorldPoint ( Input.mousePosition ), Camera.main.ScreenToWorldPoint ( Input.mousePosition ));
				
				for (int i = 0; i < hits.Length; ++i) {
					if(hits[i].transform != null){
						
						if(selectedBrick != null){
							// A hold longer than longClickTime on the selected brick cancels its
							// touch and clears the selection; the return skips the clean-up at the
							// end of the release.
							if(hits[i].transform == selectedBrick && Time.time - temps > longClickTime) {
								
								selectedBrick.gameObject.SendMessage( touchCanceledMsg, true );
								
								if(C.D){
									Debug.Log("MOUSE ENDED RAYCAST HIT OnLongClick temps: " + (Time.time - temps));	
								}
								lastTouchedBrick = null;
								selectedBrick = null;
								
								return;
							}
							
							// A hold between the two limits counts a tap and defers the outcome to
							// singleOrDouble, which clears the selection for counts 1 and 2;
							// returning skips the clean-up here.
							if( hits[i].transform == selectedBrick && Time.time - temps > shortClickTime && Time.time - temps < longClickTime) {
								touchCount++;
								
								if(BrickTeleportManager.instance.IsTeleportingMode()){
									selectedBrick.gameObject.SendMessage( touchCanceledMsg, false );
								} else {
									selectedBrick.gameObject.SendMessage( touchCanceledMsg, true );
								}
								
								StartCoroutine(singleOrDouble(selectedBrick));
								
								return;
							}
						} else {
							// With nothing selected, any brick-tagged hit gets the same long and
							// short hold handling.
							if(hits[i].transform.CompareTag(BrickBehaviourScript.TAG) && Time.time - temps > longClickTime) {
								hits[i].transform.gameObject.SendMessage( touchCanceledMsg, true );
								lastTouchedBrick = null;
								selectedBrick = null;
								return;
							}
							
							if( hits[i].transform.CompareTag(BrickBehaviourScript.TAG) && Time.time - temps > shortClickTime && Time.time - temps < longClickTime) {
								touchCount++;
								
								StartCoroutine(singleOrDouble(hits[i].transform));
								
								return;
							}
						}
					}
				}
				
			}
			
			// Reached only when no tap or long hold returned above; the touched brick gets the
			// mouse-up message, and in teleport mode both managers reset.
			if(lastTouchedBrick != null){
				selectedBrick.gameObject.SendMessage(onMouseUpMsg);
				isClickable = true;
				initMousePosition = Vector2.up;
				
				
				if(brickTeleportManager.IsTeleportingMode()){
					brickTeleportManager.Reset();
					GlobalFeatureManager.instance.Reset();
				}
				
				if(didCloseOtherRotatorContextMenu){
					if(!selectedBrick.gameObject.GetInstanceID().Equals(rotatorContextMenu.GetBrickCallingRotator().gameObject.GetInstanceID()) ){
						selectedBrick.gameObject.SendMessage(onDoubleClickMsg, foundBrickMousePosition);	
					}
				}
				
			}
			
			// Clears the press state so the next press starts a fresh search.
			selectedPrioBrick = null;
			lastTouchedBrick = null;
			selectedBrick = null;
			
			didCloseOtherRotatorContextMenu = false;
		}
	}
	
	/// <summary>
	/// Waits doubleClickTime for a second tap, then reads touchCount: 1 means single tap, 2 means
	/// double tap, and other counts are left untouched. Grouped bricks get messages only if they are the group
	/// parent.
	/// </summary>
	IEnumerator singleOrDouble(Transform touchedTransform) {
		// Each counted release starts its own coroutine. With two taps inside the window, the
		// first to finish sees 2, runs the two-tap branch and resets the count, so the second sees
		// 0 and does nothing.
		yield return new WaitForSeconds(doubleClickTime);
		
		if (touchCount == 1) {
			touchCount = 0;
			
			if( !touchedTransform.GetComponent<BrickBehaviourScript>().isInGroup || touchedTransform.GetComponent<BrickBehaviourScript>().isGroupParentScript){
				touchedTransform.gameObject.SendMessage( onMouseUpMsg );
				touchedTransform.gameObject.SendMessage( onShortClickMsg );
				// The single-tap branch sends OnDoubleClick with foundBrickMousePosition, whereas
				// the two-tap branch sends OnRealDoubleClick.
				touchedTransform.gameObject.SendMessage( onDoubleClickMsg, foundBrickMousePosition );
				
				// TouchCanceled gets false in teleport mode and true elsewhere; the two-tap branch
				// always passes true.
				if(BrickTeleportManager.instance.IsTeleportingMode()){
					touchedTransform.gameObject.SendMessage( touchCanceledMsg, false );
				} else {
					touchedTransform.gameObject.SendMessage( touchCanceledMsg, true );
				}
			}
			
			
			lastTouchedBrick = null;
			selectedBrick = null;
		
		}
		else if (touchCount == 2) {
			touchCount = 0;
			
			if( !touchedTransform.GetComponent<BrickBehaviourScript>().isInGroup  || touchedTransform.GetComponent<BrickBehaviourScript>().isGroupParentScript){
				touchedTransform.gameObject.SendMessage( onMouseUpMsg );
				
				touchedTransform.gameObject.SendMessage( onShortClickMsg );
				touchedTransform.gameObject.SendMessage( onRealDoubleClickMsg, foundBrickMousePosition );
				touchedTransform.gameObject.SendMessage( touchCanceledMsg, true );
			}
			
			if( C.D ){
				Debug.Log("MOUSE ENDED RAYCAST HIT OnLongClick temps: " + (Time.time - temps));	
			}
			lastTouchedBrick = null;
			selectedBrick = null;
			StopCoroutine(singleOrDouble(null));
		}
	}
	
	
	
	
	
}
