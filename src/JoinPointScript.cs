/*
 * Runs on a join point that sits under a line, which sits under a brick, and handles two join
 * points of the same line color meeting. PerformJoinPointsCheck raycasts at its own position on
 * the join-point layer, merges the two bricks' groups and marks the covered points on both
 * JoinLineScripts. PerformJointPointsUngroup and OnTriggerExit2D instead report the separation to
 * both scripts. InstantiateGroupParent creates a new group object at the brick's position.
 */
using UnityEngine;

public class JoinPointScript : MonoBehaviour {

	private JoinLineScript joinLineScript;
	
	public Transform brickGroupParentPrefab;
	
	private string joinPointTag = "JoinPoint";
	
	private string LAYER_NAME = "JoinPoints";
	
	/// <summary>
	/// Static, so all join points share one mask; it is set in Start of any instance.
	/// </summary>
	public static LayerMask joinPointLayerMask;
	
	// Use this for initialization
	void Awake () {
		joinLineScript = transform.parent.GetComponent<JoinLineScript>();
		
	}
	
	void Start() {

		// The bit for the layer's index; for example, layer 8 gives 256.
		joinPointLayerMask = 1 << LayerMask.NameToLayer( LAYER_NAME );
	}
	
	// Update is called once per frame
	void Update () {
		

	}
	
	void OnTriggerEnter2D(Collider2D other) {

	}
	
	
	public BrickGroupParent InstantiateGroupParent() {

		Transform brickGroupParentTransform = Instantiate(brickGroupParentPrefab, transform.parent.parent.position, Quaternion.Euler(0,0,0)) as Transform;
		// The new group copies the selected-line highlight texture and width from this brick's
		// BrickLineManager.
		brickGroupParentTransform.GetComponent<BrickLineManager>().selectedLineHighlightTexture = this.transform.parent.parent.GetComponent<BrickLineManager>().selectedLineHighlightTexture;
		brickGroupParentTransform.GetComponent<BrickLineManager>().selectedLineWidth = this.transform.parent.parent.GetComponent<BrickLineManager>().selectedLineWidth;
		return brickGroupParentTransform.GetComponent<BrickGroupParent>();
	}
	
	public bool PerformJoinPointsCheck() {
		
		// A ray through this point's screen position; RaycastAll with length 0.1 on the join-point
		// layer finds the join points overlapping it.
		Ray ray = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(this.transform.position));
		RaycastHit2D[] hit = Physics2D.RaycastAll(new Vector2(ray.origin.x, ray.origin.y), ray.direction, 0.1f, JoinPointScript.joinPointLayerMask);
		
		for(int i = 0; i < hit.Length; i++) {
			
			if(hit[i].collider != null) {
				
				if ( ( !hit[i].collider.transform.GetInstanceID().Equals(this.transform.GetInstanceID())) ) {
					JoinLineScript joinLineScriptOther = hit[i].collider.transform.parent.GetComponent<JoinLineScript>();
					
					
					// A match needs the same line color enum and the same local scale on both
					// lines' bricks.
					if(joinLineScriptOther.joinLineColor.eJoinLineColor == joinLineScript.joinLineColor.eJoinLineColor && joinLineScriptOther.transform.parent.localScale == joinLineScript.transform.parent.localScale) {
						
						BrickBehaviourScript bbbSelf = transform.parent.parent.GetComponent<BrickBehaviourScript>();
						BrickBehaviourScript bbbOther = hit[i].collider.transform.parent.parent.GetComponent<BrickBehaviourScript>();
						
						BrickGroupParent brickGpSelf = null;
						BrickGroupParent brickGpOther = null;
						
						if(bbbSelf.IsInGroup()) {
							brickGpSelf = bbbSelf.GetGroupParentScript();
						} 
						
						if(bbbOther.IsInGroup()) {
							brickGpOther = bbbOther.GetGroupParentScript();
						}
						
						// When neither brick is grouped, it returns true at once, before any join
						// point is marked.
						if(brickGpSelf == null && brickGpOther == null) {
							return true;
						}
						
						// With two different groups, every brick of this group moves into the
						// other, its AnimatedPossibleLineScript components fade out, and this
						// group object is destroyed.
						if(brickGpSelf != null && brickGpOther != null && !brickGpSelf.GetInstanceID().Equals(brickGpOther.GetInstanceID())) {
							
							BrickBehaviourScript[] bbsSelfGroup = brickGpSelf.GetComponentsInChildren<BrickBehaviourScript>();
							for(int ibsg = 0; ibsg < bbsSelfGroup.Length; ibsg++) {
								bbsSelfGroup[ibsg].transform.parent = brickGpOther.transform;
								
								AnimatedPossibleLineScript[] aplss = bbsSelfGroup[ibsg].GetComponents<AnimatedPossibleLineScript>();
								
								for(int iaosl = 0; iaosl < aplss.Length; iaosl++) {
									if(aplss[iaosl] != null) {
										aplss[iaosl].FadeOut();
									}
								}
								
								bbsSelfGroup[ibsg].AddToGroup();
							}
							
							brickGpOther.StartAddBrickToGroup();
							Destroy(brickGpSelf.gameObject);
							
						} else {
							
							// Otherwise the ungrouped brick joins the grouped brick's group; when
							// both share one group, both blocks run and reparent each brick to it.
							if(brickGpOther != null) {
								bbbSelf.transform.parent = brickGpOther.transform;
								bbbSelf.AddToGroup();
								
								brickGpOther.StartAddBrickToGroup();
							}
							
							if(brickGpSelf != null) {
								bbbOther.transform.parent = brickGpSelf.transform;
								bbbOther.AddToGroup();
								
								brickGpSelf.StartAddBrickToGroup();
							}
							
						}
						
						// Each line records the other brick's id together with its own covered
						// point.
						joinLineScriptOther.RemoveJoinPointOnCollision(transform.parent.parent.gameObject.GetInstanceID(), hit[i].collider.transform.localPosition);
						joinLineScript.RemoveJoinPointOnCollision(hit[i].collider.transform.parent.parent.gameObject.GetInstanceID(), this.transform.localPosition);
					}
				}
			}
		}
		
		// Also reached when the hits contain no matching join point.
		return false;
	}
	
	
	public void PerformJointPointsUngroup() {
		
		Ray ray = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(this.transform.position));
		// There is no length or mask here, so hits are filtered by tag instead, and scale is not
		// compared.
		RaycastHit2D[] hit = Physics2D.RaycastAll(new Vector2(ray.origin.x, ray.origin.y), ray.direction);
		
		for(int i = 0; i < hit.Length; i++) {
			
			if(hit[i].collider != null) {
				if(hit[i].collider.CompareTag(joinPointTag)) {
					if ( ( !hit[i].collider.transform.GetInstanceID().Equals(this.transform.GetInstanceID())) ) {
						JoinLineScript joinLineScriptOther = hit[i].collider.transform.parent.GetComponent<JoinLineScript>();
						
						
						if(joinLineScriptOther.joinLineColor.eJoinLineColor == joinLineScript.joinLineColor.eJoinLineColor) {
							joinLineScriptOther.AddJoinPointAfterCollision(transform.parent.parent.gameObject.GetInstanceID(), hit[i].collider.transform.localPosition);
							joinLineScript.AddJoinPointAfterCollision(hit[i].collider.transform.parent.parent.gameObject.GetInstanceID(), this.transform.localPosition);
						}
					}
				}
			}
		}
	}
	
	
	void OnTriggerExit2D(Collider2D other) {
		
		
		if(other.CompareTag(joinPointTag)) {
			
			if(C.D) Debug.Log("<<<<<<<<<<<<<<>>>>>>>>>>>>>> JOINPOINT EXIT TRIGGER WITH JOIN POINT AT POSITION " + this.transform.localPosition + " other.Name: " + other.name + " other.brick.name: " + other.transform.parent.parent.name );

			JoinLineScript joinLineScriptOther = other.transform.parent.GetComponent<JoinLineScript>();
			
			
			// The separation is reported to both lines, each with the other brick's id.
			if(joinLineScriptOther.joinLineColor.eJoinLineColor == joinLineScript.joinLineColor.eJoinLineColor) {
				joinLineScriptOther.AddJoinPointAfterCollision(transform.parent.parent.gameObject.GetInstanceID(), other.transform.localPosition);
				joinLineScript.AddJoinPointAfterCollision(other.transform.parent.parent.gameObject.GetInstanceID(), this.transform.localPosition);
			}
		}
		
		
		
	}
	
}
