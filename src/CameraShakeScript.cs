using UnityEngine;
using System.Collections;

/// <summary>
/// On the main camera: a short random shake when bricks join, ending exactly where it started.
/// </summary>
public class CameraShakeScript : MonoBehaviour
{
	public static CameraShakeScript instance;

	public float shakeTime = 0.2f;
	public float shakeStrength = 0.1f;

	private bool isShaking;

	void Awake()
	{
		instance = this;
	}

	public void StartJoinShake()
	{
		// A join during a shake does not restart it, so the start position is never a shaken one.
		if (!isShaking)
		{
			StartCoroutine(JoinShake());
		}
	}

	private IEnumerator JoinShake()
	{
		isShaking = true;
		Vector3 originPosition = transform.localPosition;
		float t = 0;
		while (t < shakeTime)
		{
			transform.localPosition = originPosition + new Vector3(Random.Range(-shakeStrength, shakeStrength), Random.Range(-shakeStrength, shakeStrength), 0);
			t += Time.deltaTime;
			yield return null;
		}
		transform.localPosition = originPosition;
		isShaking = false;
	}
}
