/*
 * Component that stores two Vector3 points, p0 and p1, set in the Inspector.
 */
using UnityEngine;

public class Line : MonoBehaviour {

    public Vector3 p0;
    public Vector3 p1;
	
}
