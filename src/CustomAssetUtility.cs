/*
 * Holds one static generic method that takes no arguments and accepts only ScriptableObject types.
 */
using UnityEngine;

public static class CustomAssetUtility {
	
	public static void CreateAsset<T> () where T : ScriptableObject
	{
	}
	
}
