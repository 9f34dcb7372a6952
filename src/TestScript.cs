using UnityEngine;

public class TestScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{
		// The loops below only read the sprite's mesh arrays and change nothing.
		Sprite currentSprite = transform.GetComponent<SpriteRenderer>().sprite;

		foreach (var vertice in currentSprite.vertices) 
		{
		}
		
		foreach (var uv in currentSprite.uv) 
		{
		}
		
		foreach (var triangle in currentSprite.triangles) 
		{
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
