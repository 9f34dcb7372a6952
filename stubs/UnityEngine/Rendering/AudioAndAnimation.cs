// Stand-in for the Unity engine: audio sources, the listener and the animator (state only; no sound, no animation).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play() { playing = true; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class Animator : Behaviour
	{
		// Replaced on every write, so a memberwise copy keeps its own values.
		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) { bools = new Dictionary<string, bool>(bools) { [name] = value }; }
	}
}
