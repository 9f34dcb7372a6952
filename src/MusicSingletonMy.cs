/*
 * Keeps one music object alive across scene loads: a later duplicate destroys itself before it
 * touches audio. Since mute starts as false, the surviving instance plays its AudioSource in
 * Awake.
 */
using UnityEngine;


public class MusicSingletonMy : MonoBehaviour
{

	public static MusicSingletonMy Instance => instance;
	private static MusicSingletonMy instance = null;

	bool mute = false;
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
