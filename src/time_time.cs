/*
 * Counts down total_time seconds on the attached Text as minutes and seconds. At zero it writes
 * cond 3, hides the text, shows canvas child 17 and its third child, then after 3.5 seconds sets
 * Condition 4 and loads GameOver. Every frame it also writes the waqt pref from the cond value.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class time_time : MonoBehaviour {

	public float total_time;
	float goal_time = 0;
	int seconds = 0, minutes = 0;
	Text waqt;
	int i;
	Transform can;

	// Use this for initialization
	void Start () {
		can = GameObject.Find ("Canvas").transform;
		goal_time = Time.time + total_time;
		waqt = GetComponent<Text> ();
	}
	
	// Update is called once per frame
	void Update () {
        // Truncates toward zero, so 59.9 seconds left shows as 0:59.
        int time_missed =(int)(goal_time - Time.time);
		minutes = time_missed / 60;
		seconds = time_missed % 60;

		if (minutes == 0 && seconds <= 0) {

			PlayerPrefs.SetInt("cond",3);

			// i limits the coroutine start to the first frame that reaches zero.
			if (i == 0) {
				StartCoroutine("wait");
				i++;
				GetComponent<Text> ().enabled = false;
			}
			can.GetChild (17).gameObject.SetActive (true);
			can.GetChild (17).transform.GetChild (2).gameObject.SetActive (true);
		}
		// Seconds are not zero-padded, so 65 seconds shows as 1:5.
		waqt.text = minutes.ToString () + ":" + seconds.ToString ();
		if (PlayerPrefs.GetInt ("cond")== 1 || PlayerPrefs.GetInt("cond") == 2) { // winning,losing cond
			// Stores elapsed time as total_time minus remaining; 120 total with 45 left stores 75.
			PlayerPrefs.SetInt("waqt", (int)-(time_missed - total_time));
		} else if (PlayerPrefs.GetInt("cond") == 3) { // time wasted cond
			PlayerPrefs.SetInt("waqt", (int)total_time);
		}

	}



	IEnumerator wait()
	{
		yield return new WaitForSeconds (3.5f);
		can.GetChild (can.childCount - 3).gameObject.SetActive (true);
		PlayerPrefs.SetInt("Condition",4);
		Application.LoadLevel ("GameOver");
	}
}
