/*
 * Keeps one music object alive across scene loads: the first instance survives and any later
 * duplicate destroys itself. Since mute starts as true, Awake does not start playback.
 */
using UnityEngine;


public class MusicSingleton : MonoBehaviour
{

	public static MusicSingleton Instance => instance;
	private static MusicSingleton instance = null;

	bool mute = true;
	AudioSource audioSource;

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(this.gameObject);
			return;
		}
		else
		{
			instance = this;
		}

		audioSource = instance.transform.GetComponent<AudioSource>();
		if (mute==false)
		{
			audioSource.Play();
		}

		DontDestroyOnLoad(this.gameObject);
	}

}
