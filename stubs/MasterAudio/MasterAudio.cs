// Stand-in for MasterAudio (DarkTonic.MasterAudio): no sound device; History records the sounds played, playlists chosen and mute states.
using System.Collections.Generic;

namespace DarkTonic.MasterAudio
{
	public static class MasterAudio
	{
		/// <summary>Lines like "sound click", "stop NAME", "playlist NAME", "playlist muted", "sounds muted".</summary>
		public static List<string> History = new List<string>();

		private static bool mixerMuted;

		/// <summary>Mutes the sound effects (not the playlist): muted sounds are not played.</summary>
		public static bool MixerMuted {
			get { return mixerMuted; }
			set {
				mixerMuted = value;
				History.Add(value ? "sounds muted" : "sounds unmuted");
			}
		}

		public static void PlaySound(string sType)
		{
			if (!mixerMuted) History.Add("sound " + sType);
		}

		public static void StopAllOfSound(string sType)
		{
			History.Add("stop " + sType);
		}

		public static void MutePlaylist()
		{
			History.Add("playlist muted");
		}

		public static void UnmutePlaylist()
		{
			History.Add("playlist unmuted");
		}

		/// <summary>For the host, beside Host.Reset: empties History, unmutes and forgets the playlist controllers.</summary>
		public static void ResetState()
		{
			History.Clear();
			mixerMuted = false;
			PlaylistController.Instances.Clear();
		}
	}
}
