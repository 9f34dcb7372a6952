using UnityEngine;

public class TreasureScript : MonoBehaviour {

	public float scaleTo = 1f;
	// Use this for initialization
	void Start () 
	{

	}

	public void AnimateTreasureFind()
	{

		// Scales uniformly to scaleTo over 2 seconds with easeOutExpo. OnAnimateEnd is then called
		// by name on this object.
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(scaleTo, scaleTo, scaleTo), 
			"time", 2f, "oncomplete", "OnAnimateEnd", "oncompletetarget", gameObject, "easetype", iTween.EaseType.easeOutExpo));
	}

	private void OnAnimateEnd()
	{
		Debug.Log ("START LEVEL FADE OUT");
	}



	// Update is called once per frame
	void Update () {
	
	}
}
