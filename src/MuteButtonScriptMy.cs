using UnityEngine;
using DarkTonic.MasterAudio;
using UnityEngine.UI;

/// <summary>
/// Sound-effect twin of MuteButtonMusic: mutes MasterAudio's effects, not the playlist.
/// </summary>
public class MuteButtonScriptMy : SlideButtonScript
{
	public static MuteButtonScriptMy instance;
	public Sprite muteSprite;
	public Sprite unmuteSprite;
	public static string MUTE_PREF = "mute_state";

	private Image image;

	void Awake()
	{
		instance = this;
	}

	protected override void Start()
	{
		base.Start();
		image = GetComponent<Image>();

		// The audio state was applied by InitMuteDetectAndSet; only the sprite follows it here.
		SetSprite(PlayerPrefs.GetInt(MUTE_PREF) == 1);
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
