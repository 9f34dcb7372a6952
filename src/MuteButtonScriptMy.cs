using UnityEngine;
using DarkTonic.MasterAudio;
using UnityEngine.UI;

/// <summary>
/// Sound-effect twin of MuteButtonMusic: mutes MasterAudio's effects, not the playlist.
/// </summary>
public class MuteButtonScriptMy : MonoBehaviour
{
	public static MuteButtonScriptMy instance;
	public Sprite muteSprite;
	public Sprite unmuteSprite;
	public static string MUTE_PREF = "mute_state";

	private Image image;
	private float originX;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		image = GetComponent<Image>();

		originX = transform.position.x;
		transform.position = new Vector3(-400, transform.position.y, transform.position.z);

		// The audio state was applied by InitMuteDetectAndSet; only the sprite follows it here.
		SetSprite(PlayerPrefs.GetInt(MUTE_PREF) == 1);
	}

	public void SlideIn()
	{
		iTween.MoveTo(gameObject, new Vector3(originX, transform.position.y, transform.position.z), 0.5f);
	}

	public void SlideOut()
	{
		iTween.MoveTo(gameObject, new Vector3(-400, transform.position.y, transform.position.z), 0.5f);
	}

	public void FadeOut()
	{
		SlideOut();
	}

	public void ToggleMute()
	{
		// A missing key reads as 0 (unmuted), so the first toggle mutes.
		bool mute = PlayerPrefs.GetInt(MUTE_PREF) != 1;
		PlayerPrefs.SetInt(MUTE_PREF, mute ? 1 : 0);
		MasterAudio.MixerMuted = mute;
		SetSprite(mute);
	}

	public static void InitMuteDetectAndSet()
	{
		MasterAudio.MixerMuted = PlayerPrefs.GetInt(MUTE_PREF) == 1;
	}

	private void SetSprite(bool mute)
	{
		image.sprite = mute ? muteSprite : unmuteSprite;
	}
}
