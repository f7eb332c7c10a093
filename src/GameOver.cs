/*
 * Shows the result screen picked by the Condition preference stored by the level scene, and moves
 * between levels. Start enables one panel under the first child for each Condition value (1 →
 * panel 0, 2 → 1, 3 → 2, 4 → 3). It plays the lose sound for 2 and 4 and opens the rating prompt
 * on a win until RateUs is set. Next moves LevelCondition on, and UnlockedLevel too when the
 * player is on the newest level, then reloads the Level1 scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour {

	public GameObject loading;
	public GameObject rateUs;
	public GameObject adCamera;
	public AudioClip gameLoseSound;
	AudioSource aud;
	public AudioClip clickButton;
	// Use this for initialization
	void Start () {
		aud = GetComponent <AudioSource> ();
		AdMediator.showInterstitial ();
		// Child 5 of the win panel is hidden only on level 10.
		if(PlayerPrefs.GetInt ("LevelCondition") == 10) {
			transform.GetChild (0).transform.GetChild (0).transform.GetChild (5).gameObject.SetActive (false);
		} else {
			transform.GetChild (0).transform.GetChild (0).transform.GetChild (5).gameObject.SetActive (true);
		}
		if (PlayerPrefs.GetInt ("Condition") == 1) {
			if (PlayerPrefs.GetInt ("RateUs") == 0 ) {
				rateUs.SetActive (true);
			}
			transform.GetChild (0).transform.GetChild (0).gameObject.SetActive (true);
		} else if (PlayerPrefs.GetInt ("Condition") == 2) {
			transform.GetChild (0).transform.GetChild (1).gameObject.SetActive (true);
			aud.PlayOneShot (gameLoseSound);
		} else if (PlayerPrefs.GetInt ("Condition") == 4) {
			transform.GetChild (0).transform.GetChild (3).gameObject.SetActive (true);
			aud.PlayOneShot (gameLoseSound);
		} else if (PlayerPrefs.GetInt ("Condition") == 3) {
			transform.GetChild (0).transform.GetChild (2).gameObject.SetActive (true);
			transform.GetChild (0).transform.GetChild (2).GetChild (7).GetComponent <Text> ().text = "You skipped level " + PlayerPrefs.GetInt ("LevelCondition");
		}
	}
	
	public void MainMenu () {
		loading.SetActive (true);
		Click ();
		Application.LoadLevel ("MainMenu");
	}

	public void Restart () {
		loading.SetActive (true);
		Click ();
		Application.LoadLevel ("Level1");
	}

	public void Next () {
		loading.SetActive (true);
		// Example: level 4 with 4 unlocked moves both to 5; level 2 with 5 unlocked moves only to
		// 3. At level 10 nothing changes, so level 10 reloads.
		if (PlayerPrefs.GetInt ("LevelCondition") == PlayerPrefs.GetInt ("UnlockedLevel")) {
			if (PlayerPrefs.GetInt ("UnlockedLevel") < 10) {
				PlayerPrefs.SetInt ("UnlockedLevel", PlayerPrefs.GetInt ("UnlockedLevel") + 1);
				PlayerPrefs.SetInt ("LevelCondition", PlayerPrefs.GetInt ("LevelCondition") + 1);
			}
		} else if (PlayerPrefs.GetInt ("LevelCondition") < PlayerPrefs.GetInt ("UnlockedLevel")) {
			PlayerPrefs.SetInt ("LevelCondition", PlayerPrefs.GetInt ("LevelCondition") + 1);
		}
		Debug.Log (PlayerPrefs.GetInt ("LevelCondition") + " This is the Next in gameover");
		Click ();
		Application.LoadLevel ("Level1");
	}

	public void Facebook () {
		rateUs.GetComponent <Animation> ().CrossFade ("Rate Us Go");
		// Setting RateUs to 1 keeps the prompt closed on later wins; Cross closes it without that,
		// so it opens again after the next win.
		PlayerPrefs.SetInt ("RateUs", 1);
	}

	public void GooglePlay () {
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.AngryElephant");
		rateUs.GetComponent <Animation> ().CrossFade ("Rate Us Go");
		PlayerPrefs.SetInt ("RateUs", 1);
	}

	public void Cross () {
		rateUs.GetComponent <Animation> ().CrossFade ("Rate Us Go");
	}

	void Click () {
		aud.PlayOneShot (clickButton);
	}
}
