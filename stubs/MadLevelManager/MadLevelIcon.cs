// Stand-in for Mad Level Manager's MadLevelIcon: a level-select icon that loads its level.
using UnityEngine;

namespace MadLevelManager
{
	public class MadLevelIcon : MonoBehaviour
	{
		public string levelName;

		public void LoadLevel()
		{
			MadLevel.LoadLevelByName(levelName);
		}
	}
}
