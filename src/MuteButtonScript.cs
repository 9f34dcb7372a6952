using UnityEngine;

public class MuteButtonScript : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{

	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	public void UnMute()
	{
		AudioListener.pause = false;
		AudioListener.volume = 1;
	}

	/// <summary>
	/// The global listener affects every AudioSource, not just the playlist.
	/// </summary>
	public void Mute()
	{
		AudioListener.pause = true;
		AudioListener.volume = 0;
	}
}
