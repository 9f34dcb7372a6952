/*
 * Keeps static registries of drawn VectorLines and animated lines, hands out line ids from
 * counters, and arranges the child line points that stop bricks. Awake replaces the registries and
 * reads widths and theme colours, so lines added before it runs are dropped. Start then waits
 * briefly and sorts the child LinePointScripts to decide which act as triggers. Fading works two
 * ways: FadeOutLines fades movement lines, points and the animated lines on bricks, while
 * TweenedSomeValue sets one alpha on every registered line, driven from LateUpdate or an iTween
 * value tween.
 */
using UnityEngine;
using Vectrosity;
using System.Collections;
using System.Collections.Generic;

public class LineManagerMachine : MonoBehaviour {
	//MAIN LINE VARIABLES
    private static List<VectorLine> lines;
    private static List<VectorLine> animatedLines;
	private static int count = 0;
	private static int animatedCount = 0;
    public static bool log = true;
    private static System.Object thisLock = new System.Object();
    /// <summary>
    /// These are defaults only; Awake overwrites both with the config width times the camera line
    /// ratio, e.g. a config width of 4 and a ratio of 1.5 give 6.
    /// </summary>
    public static float lineNormalWidth = 4;
    public static float linePossibleMoveWidth = 4.5f;

    ///TEXTURES AND MATERIALS
    private Texture lineMaterial;
    public Texture2D endCapTexture;
    public Material stopPointlineMaterial;
	public Texture2D endCapStopPointTexture;
	public Texture2D endCapArrowTexture;
	
	//COLORS
	public static Color lineColor;
	public static Color possibleMoveColor;
	public static Color selectedColor;
	
	//SINGLETON
	public static LineManagerMachine instance;
	
	//LINE POINT COMPONENTS
	private LinePointScript[] lpsArray;
	
	/// <summary>
	/// When set, LateUpdate lowers fadeOutAlpha from 1 toward 0 each frame and pushes it to every
	/// registered line.
	/// </summary>
	private bool fadeOutLines;
	
	private float fadeOutAlpha = 1.0f;

    private List<LinePointScript> linePointsList = new List<LinePointScript>();

    private static string movementLineString = "MovementLine";

    void Awake(){
    	lineNormalWidth = LineConfig.lineNormalWidth * GameStateManager.instance.cameraRatioLines;
		linePossibleMoveWidth = LineConfig.linePossibleMoveWidth * GameStateManager.instance.cameraRatioLines;
    	
    	instance = this;
    	// Static state outlives the instance, so the line id counter and the lists are reset here;
    	// animatedCount is not reset.
    	count = 0;
    	lines = new List<VectorLine>();
    	animatedLines = new List<VectorLine>();
    	linePointsList = new List<LinePointScript>();
    	lineColor = ColorConfigScript.instance.theme.colorConfig.lineNormal;
		possibleMoveColor = ColorConfigScript.instance.theme.colorConfig.linePossibleMove;
		selectedColor = ColorConfigScript.instance.theme.colorConfig.lineSelected;

		// Creates a pulse line and a grow line between two zero points, then destroys each one at
		// once.
		AnimatedPossibleLineScript line = gameObject.AddComponent<AnimatedPossibleLineScript>();
		line.CreateLinePulse(Vector3.zero, Vector3.zero, lineMaterial, lineColor, lineColor, 0, null);
		line.DestroyLine();
		
		AnimatedPossibleLineScript line1 = gameObject.AddComponent<AnimatedPossibleLineScript>();
		line1.CreateLineGrow(Vector3.zero, Vector3.zero, lineMaterial, lineColor, lineColor, 0, null);
		line1.DestroyLine();
    }
    
    public void FadeOutLines(){
    	StartCoroutine(FadeOutLinesCo());
    }
    
    private IEnumerator FadeOutLinesCo(){
    	// After the 0.2 s wait, each child LinePointScript's parent must carry a
    	// MovementLineScript, which is faded completely along with the point.
    	yield return new WaitForSeconds(0.2f);
    	LinePointScript[] lpss = GetComponentsInChildren<LinePointScript>();
        for(int i=0; i<lpss.Length; i++){
        	lpss[i].transform.parent.GetComponent<MovementLineScript>().FadeOutCompletely();
        	lpss[i].FadeOut();
        }
        
        GameObject[] animatedPossibleLines = GameObject.FindGameObjectsWithTag(BrickBehaviourScript.TAG); //look inside all bricks and not just the selected to make sure we delete all animated lines
        if(animatedPossibleLines != null && animatedPossibleLines.Length > 0){
        	for(int i=0; i<animatedPossibleLines.Length; i++){
        		if(animatedPossibleLines[i] != null){
        			// A brick may carry several AnimatedPossibleLineScript components, so all of
        			// them are faded.
        			AnimatedPossibleLineScript[] apls = animatedPossibleLines[i].GetComponents<AnimatedPossibleLineScript>();
        			for(int j=0; j<apls.Length; j++){
        				if(apls[j] != null){
        					apls[j].FadeOut();
        				}		
        			}
        		}
        	}
        }
    }
    
    //HASHTABLE CONTAIN THE FROM/TO/TIME VALUES FOR THE ITWEEN PLUGIN.
    //USED TO FADE IN/OUT THE LINES
	private void TweenFloat(float from, float to, float time){
		// iTween tweens from 'from' to 'to' over 'time' seconds and calls TweenedSomeValue on this
		// game object each update with the current value.
		Hashtable swipeHash = new Hashtable();
		swipeHash.Add("from", from);
		swipeHash.Add("to", to);
		swipeHash.Add("time", time);
		swipeHash.Add("onupdate", "TweenedSomeValue");
		iTween.ValueTo(this.gameObject, swipeHash);
	}
	
    private void LateUpdate()
    {
		if(fadeOutLines){
			if(fadeOutAlpha > 0.0f){
				// At 1.5 per second the alpha goes from 1 to 0 in about 0.67 s, e.g. roughly 34
				// frames at a deltaTime of 0.02.
				fadeOutAlpha -= Time.deltaTime * 1.5f;
				TweenedSomeValue(fadeOutAlpha);
			}
			else{
				fadeOutLines = false;
			}
		}
    }
    
    public void TweenedSomeValue(float val){
    	// Expects at least one registered line; only the RGB of the first line is kept, and every
    	// active line gets that RGB with alpha val, so lines of other colours take on the first
    	// one's colour.
    	Color32 c = lines[0].color;
		c = new Color(((Color)c).r, ((Color)c).g, ((Color)c).b, val);
    	for(int i=0; i<lines.Count; i++){
	    	if(lines[i] != null && lines[i].active){
				lines[i].SetColor(c);
			}
		}
		
		if(animatedLines != null && animatedLines.Count > 0){
			Color32 animatedColor = Color.blue;
			if(animatedLines.Count > 0){
				animatedColor = animatedLines[0].GetColor(0);
				animatedColor.a = (byte) (val * 255);
			}
			// The same rule applies to animated lines: the first one's RGB with alpha val goes to
			// each active animated line.
			Color32 c1 = animatedLines[0].color;
			c1 = new Color(((Color)c1).r, ((Color)c1).g, ((Color)c1).b, val);
			
			for(int i=0; i<animatedLines.Count; i++){
				if(animatedLines[i] != null && animatedLines[i].active){
					animatedLines[i].SetColor(c1);
				}
			}
		}
	}

    // Use this for initialization
    void Start () {
    	// Triggers are set 0.1 s after Start, so lpsArray stays null until then.
    	StartSetLinePointTriggersCO(0.1f);
    }
    
    public void StartSetLinePointTriggersCO(float delay){
    	StartCoroutine( SetLinePointTriggers(delay) );
    }
    
    IEnumerator SetLinePointTriggers(float delay){
    	yield return new WaitForSeconds(delay);
    	lpsArray = GetComponentsInChildren<LinePointScript>();
        // Sorts by x ascending; Array.Sort is unstable, so points sharing an x come out in any
        // order, and the passes below put them in ascending y.
        System.Array.Sort( lpsArray, delegate( LinePointScript t1, LinePointScript t2 ) { return t1.transform.position.x < t2.transform.position.x ? -1 : ( t1.transform.position.x > t2.transform.position.x? 1 : 0 ); } );
        // Bubble passes over the whole array swap neighbours only when x is equal and y is out of
        // order; e.g. (0,5),(1,2),(1,0) becomes (0,5),(1,0),(1,2).
        for( int i = 0; i < lpsArray.Length - 1; ++i ) {
	        for( int j = 0; j < lpsArray.Length - 1; ++j ) {
		        if( lpsArray[j].transform.position.x == lpsArray[j + 1].transform.position.x ) {
			        if( lpsArray[j].transform.position.y > lpsArray[j + 1].transform.position.y ) {
				        LinePointScript temp = lpsArray[j];
				        lpsArray[j] = lpsArray[j + 1];
				        lpsArray[j + 1] = temp;
			        }
		        }
	        }
        }
        
        // The first point, and any point at a new position, becomes a visible trigger; a point
        // stacked exactly on the last trigger's position becomes one only if it is activated,
        // otherwise it is made a hidden non-trigger.
        LinePointScript lastLinePointScript = null;
        bool first = true;
        for ( int i = 0; i < lpsArray.Length; ++i ) {
			if(lastLinePointScript == null) {
				lastLinePointScript = lpsArray[i];
				lpsArray[i].isTrigger = true;
				lpsArray[i].ToggleSpriteRenderer(true);
			}

			if(!first) {
				// Vector3.Equals compares components exactly, so points a tiny distance apart
				// count as different positions.
				if( !lastLinePointScript.transform.position.Equals( lpsArray[i].transform.position ) ) {
					lastLinePointScript = lpsArray[i];
					lpsArray[i].isTrigger = true;
					lpsArray[i].ToggleSpriteRenderer(true);
				}
				else{
					if(lpsArray[i].isActivated){
						lastLinePointScript = lpsArray[i];
						lpsArray[i].isTrigger = true;
						lpsArray[i].ToggleSpriteRenderer(true);
					}
					else{
						lpsArray[i].isTrigger = false;
						lpsArray[i].ToggleSpriteRenderer(false);
					}
				}
			}
			else{
				first = false;
			}
        }
    }

	//LISTING ALL THE LINES
	public static void AddAnimatedLine(VectorLine line){
		if(animatedLines == null){
			animatedLines = new List<VectorLine>();
		}
		// Appends without checking for duplicates; the same holds for AddLine.
		animatedLines.Add(line);
		foreach ( VectorLine l in lines ){
		}
	}
	
	public void RemoveAnimatedLine(VectorLine line){
		if(animatedLines == null){
			return;
		}
		if(animatedLines.Contains(line)){
			// Unlike RemoveLine, this leaves animatedCount unchanged.
			animatedLines.Remove(line);
		}
	}

	//LISTING ALL THE LINES
	public static void AddLine(VectorLine line){
		if(lines == null){
			lines = new List<VectorLine>();
		}
		lines.Add(line);
		foreach ( VectorLine l in lines ){
		}
	}
	
	public void RemoveLine(VectorLine line){
		if(lines == null){
			return;
		}
		if(lines.Contains(line)){
			lines.Remove(line);
			// Lowering count makes GetNextLineId hand out the previous number again, e.g. after
			// ids 0 to 2 and one removal the next id is 2.
			count--;
		}
	}
	
	public static VectorLine GetLine(string lineName){
		int lineNumber = ExtractLineIdFrom(lineName);
		if(lines == null){
			lines = new List<VectorLine>();
		}
		return GetLine(lineNumber);
	}
	
	public static VectorLine GetLine(int lineNumber){
		// A line's position in lines is its number; numbers at or past the end give null.
		if(lines.Count > lineNumber){
			return lines[lineNumber];
		}
		else{
			return null;
		}
	}
	
	private static int ExtractLineIdFrom(string name){
		// Removes every occurrence of "MovementLine" and parses the rest, e.g. "MovementLine3"
		// gives 3; a remainder that is not an integer makes int.Parse throw.
		return int.Parse(name.Replace(movementLineString, string.Empty));
	}
	
	public static int GetNextLineId(){
		// Post-increment returns the current value and then advances it, so the first id after
		// Awake is 0.
		return count++;
	}


	public static int GetNextAnimatedLineId()
	{
		// This counter is never reset in Awake, so animated ids keep rising while the static field
		// lives.
		return animatedCount++;
	}
	
	// Update is called once per frame
	private void Update () {}
	
	public bool IsPointALinePoint(Vector3 point){
		// Matches exact positions against the sorted points, so lpsArray must already have been
		// filled by SetLinePointTriggers.
		for(int i=0; i<lpsArray.Length; i++){
			if(lpsArray[i] != null){
				if(lpsArray[i].transform.position.Equals(point)){
					return true;
				}
			}
		}
		return false;
	}

	public class Worker {
		private volatile bool _shouldStop;
		
		public void DoWork() {
		}
		
		/// <summary>
		/// Only sets the flag; volatile makes the write visible to another thread that reads it.
		/// </summary>
		public void RequestStop() {
			_shouldStop = true;
		}
	}
}//end Manager Machine
