/*
 * Supplies level display strings for the current level, built from the public levelName and the
 * level manager's ordinal. These are a number line, a name, and a two-line combined label that is
 * built once in Awake.
 */
using UnityEngine;

public class LevelNameScript : MonoBehaviour {

	public string levelName;
	private string levelFullName;
	// Use this for initialization
	void Awake () 
	{
		levelFullName = "Level " + MadLevelManager.MadLevel.GetOrdeal(MadLevelManager.MadLevel.currentLevelName, 
			                                                          MadLevelManager.MadLevel.Type.Level) 
			+ " \n" + levelName;
	}
	void Start () 
	{

	
	}

	public string GetLevelNumber()

	{
		// Scene indices 0 and 1 get an empty number and a bare name. Any other scene gets "Level
		// N" plus the name wrapped in double quotes.
		if (Application.loadedLevel == 0 || Application.loadedLevel == 1) 
		{
			return string.Empty;
		}
		return "Level " + MadLevelManager.MadLevel.GetOrdeal(MadLevelManager.MadLevel.currentLevelName, 
		                                                     MadLevelManager.MadLevel.Type.Level);
	}
	public string GetLevelName()
	{
		if (Application.loadedLevel == 0 || Application.loadedLevel == 1) 
		{
			return levelName;
		}
		return "\"" + levelName + "\"";
	}

	public string GetLevelFullName()
		{
			return levelFullName;
		}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

}
