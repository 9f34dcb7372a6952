// Stand-in for MasterAudio's PlaylistController: chooses the music playlist, recorded in MasterAudio.History.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class PlaylistController : MonoBehaviour
	{
		public static List<PlaylistController> Instances = new List<PlaylistController>();

		public bool loopPlaylist;

		void Awake()
		{
			Instances.Add(this);
		}

		void OnDestroy()
		{
			Instances.Remove(this);
		}

		public void ChangePlaylist(string playlistName, bool playFirstClip)
		{
			MasterAudio.History.Add("playlist " + playlistName);
		}
	}
}
