/*
 * Each frame eases local y toward Drag.pos, setting x to 0 and keeping z.
 */
using UnityEngine;

public class Smoothing : MonoBehaviour {

	public float smoothingValue = 1;

	void Update () {

		transform.localPosition = new Vector3 (0,  Mathf.Lerp (transform.localPosition.y, Drag.pos, Time.deltaTime * smoothingValue), transform.localPosition.z);
	}
}
