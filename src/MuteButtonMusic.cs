/*
 * Drives a music mute button and saves the choice in PlayerPrefs as 0 for unmuted or 1 for muted.
 * Start parks the button at x = -400, the X that SlideOut targets, and keeps its original X for
 * SlideIn. It then applies the saved state to the playlist and the sprite. The static methods
 * change only the playlist and the preference.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityEngine.UI;
using DG.Tweening;

public class MuteButtonMusic : MonoBehaviour
{

	public static MuteButtonMusic instance;
	public Sprite muteSprite;
	public Sprite unmuteSprite;
	public static string MUTE_PREF = "mute_state_music";

	private Image image;
	private float originX;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start()
	{
		image = GetComponent<Image>();

		originX = this.transform.position.x;
		this.transform.position = new Vector3(-400, this.transform.position.y, this.transform.position.z);

		
		InGameMuteDetectAndSet();
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	public void SlideIn()
	{	
		iTween.MoveTo(this.gameObject, new Vector3(originX, this.transform.position.y, this.transform.position.z), 0.5f);
	}

	public void SlideOut()
	{
		iTween.MoveTo(this.gameObject, new Vector3(-400, this.transform.position.y, this.transform.position.z), 0.5f);
	}

	public void FadeOut()
	{
		SlideOut();
	}

	public void ToggleMute()
	{
		// GetInt returns 0 when the key is missing, so on a first run the state counts as unmuted
		// and the toggle mutes.
		int mute = PlayerPrefs.GetInt(MUTE_PREF);
		if (mute == 1)
		{
			UnMute();
			image.sprite = unmuteSprite;
		}
		else
		{
			image.sprite = muteSprite;
			Mute();
		}
	}

	public void InGameMuteDetectAndSet()
	{
		int mute = PlayerPrefs.GetInt(MUTE_PREF);
		// A stored value other than 0 or 1 leaves both the playlist and the sprite unchanged.
		if (mute == 0)
		{
			UnMute();
			image.sprite = unmuteSprite;
		}
		else if (mute == 1)
		{
			Mute();
			image.sprite = muteSprite;
		}
	}

	public static void InitMuteDetectAndSet()
	{
		int mute = PlayerPrefs.GetInt(MUTE_PREF);
		if (mute == 0)
		{
			UnMute();
		}
		else if (mute == 1)
		{
			Mute();
		}
	}

	public static void UnMute()
	{
		MasterAudio.UnmutePlaylist();
		PlayerPrefs.SetInt(MUTE_PREF, 0);
	}

	public static void Mute()
	{
		MasterAudio.MutePlaylist();
		PlayerPrefs.SetInt(MUTE_PREF, 1);
	}
}
