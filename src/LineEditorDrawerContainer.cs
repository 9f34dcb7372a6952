/*
 * Runs in edit mode too; on Start it fills mls with the MovementLineScript of each direct child,
 * in child order, with null where a child has none.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LineEditorDrawerContainer : MonoBehaviour {
	public MovementLineScript[] mls;
	// Use this for initialization
	void Start () {
		mls = new MovementLineScript[transform.childCount];
		int index = 0;
		foreach (Transform child in transform) {
			mls[index] = child.GetComponent<MovementLineScript>();
			index++;
		}
	}
}
