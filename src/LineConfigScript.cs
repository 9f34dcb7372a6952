/*
 * Keeps one persistent instance holding line materials and end-cap textures; the first Awake warms
 * all shaders, and any later copy destroys its own game object so the first one survives scene
 * loads.
 */
using UnityEngine;

public class LineConfigScript : MonoBehaviour {

	public Material lineMaterial;
	public Texture2D endCapTexture;
	public Material stopPointlineMaterial;
	public Texture2D endCapStopPointTexture;
	public Texture2D endCapArrowTexture;
	
	private static LineConfigScript instance = null;
	
	public static LineConfigScript Instance{
	    get{return instance;}
	}
	
	void Awake(){
		if(instance == null){
			Shader.WarmupAllShaders();
		}
		if ( instance != null && instance != this ) {
	         Destroy( this.gameObject );
	         return;
	      }
	      instance = this;
	      DontDestroyOnLoad( this.gameObject );
	}
}
