/*
 * Fades a radar sprite by its distance from a marker under the player and turns it with the
 * player's yaw.
 */
using UnityEngine;

public class RadarSystem : MonoBehaviour {

	Transform replica;
	Transform gyro, parent;
	public float temp, fade;

	// Use this for initialization
	void Start ()
	{
		replica = GameObject.FindWithTag ("Player").transform.GetChild (4).GetChild (0).GetChild (0);
		parent = GameObject.FindGameObjectWithTag ("Map Parent").transform;
		gyro = GameObject.FindWithTag ("Player").transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		temp = (replica.position - this.transform.position).magnitude;
		// Distance 70 gives 1 - 55/110 = 0.5; any distance under 48 pushes fade past 0.7, which
		// becomes fully opaque.
		fade = (temp - 15)/ 110;
		fade = 1 - fade;
		if (fade > 0.7f)
			fade = 1;
		GetComponent<SpriteRenderer>().color = new Color (1, 1, 1, fade);
		transform.eulerAngles = new Vector3 (90, 0 + gyro.localEulerAngles.y, 0);
	}
}
