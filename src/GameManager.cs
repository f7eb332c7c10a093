/*
 * Runs one level: Start reads the saved LevelCondition to pick up to three animal targets. It also
 * sets the player's health and fills the badge images. WinningCondiotion takes an animal tag,
 * counts the matching badge down, and compares the targets with the static Animal counters. On a
 * match it chains two timed Invokes, ShowDialouge then LoadLevel, which stores Condition 1 and
 * loads the GameOver scene. The pause, sound and skip handlers share the Sound preference, where 1
 * means muted, and Time.timeScale, which Pause and SkipLevel set to zero and the leaving handlers
 * set back to one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

	GameObject player;
	AudioSource aud;
	/// <summary>
	/// Played by Click, which the menu handlers call after they change the audio state.
	/// </summary>
	public AudioClip clikSound;
	/// <summary>
	/// The object's own Transform, fetched in Start; LoadLevel uses it to reach the third-from-last
	/// child, the same one the menu handlers reach through transform.
	/// </summary>
	Transform can;
	/// <summary>
	/// The sound button, whose Image shows muteImage while the Sound preference is 1 and soundImage
	/// otherwise.
	/// </summary>
	public GameObject sou;
	public Sprite muteImage;
	public Sprite soundImage;
	public GameObject topImage;
	public GameObject middleImage;
	public GameObject bottomImage;
	/// <summary>
	/// Start indexes this by animal: 0 coco, 1 fox, 2 hipo, 3 lion, 4 rino, 5 stag, 6 zebra, so it
	/// needs at least seven entries.
	/// </summary>
	public List<Sprite> spritesList;

	/// <summary>
	/// Target kill counts per animal for the current level. They stay zero for animals the level
	/// does not ask for, so the checks in WinningCondiotion compare against zero.
	/// </summary>
	int stag;
	int fox;
	int zebra;
	int coco;
	int hipo;
	int rino;
	int lion;
	/// <summary>
	/// Counts shown on each badge's first Text child, kept apart from the targets so the display
	/// can count down while the targets stay fixed for the win checks.
	/// </summary>
	int topRemaining;
	int middleRemaining;
	int bottomRemaining;

	/// <summary>
	/// Each LevelCondition from 1 to 9 has its own branch; any other value, including 10 or an
	/// unset 0, takes the final branch.
	/// </summary>
	void Start () {
		aud = GetComponent <AudioSource> ();
		can = GetComponent <Transform> ();
		player = GameObject.FindWithTag ("Player");
		// The static counters outlive a scene load, so they are zeroed here or kills from an
		// earlier level would count towards this one.
		Animal.fox = 0;
		Animal.zebra = 0;
		Animal.rino = 0;
		Animal.hipo = 0;
		Animal.stag = 0;
		Animal.lion = 0;
		Animal.coco = 0;
		if (PlayerPrefs.GetInt ("LevelCondition") == 1) {
			stag = 1;
			topRemaining = 1;
			player.GetComponent <ElephantController> ().health = 10;
			topImage.SetActive (true);
			topImage.GetComponent <Image> ().overrideSprite = spritesList [5];
			// Child 0 later shows the remaining count and child 1 keeps the total, so both start
			// at the target, e.g. "1" and "1" for level 1.
			topImage.transform.GetChild (0).GetComponent <Text> ().text = "" + stag;
			topImage.transform.GetChild (1).GetComponent <Text> ().text = "" + stag;
		} else if (PlayerPrefs.GetInt ("LevelCondition") == 2) {
			fox = 2;
			topRemaining = 2;
			player.GetComponent <ElephantController> ().health = 10;
			topImage.SetActive (true);
			topImage.GetComponent <Image> ().overrideSprite = spritesList [1];
			topImage.transform.GetChild (0).GetComponent <Text> ().text = "" + fox;
			topImage.transform.GetChild (1).GetComponent <Text> ().text = "" + fox;

		} else if (PlayerPrefs.GetInt ("LevelCondition") == 3) {
			zebra = 3;
			topRemaining = 3;
			player.GetComponent <ElephantController> ().health = 15;
			topImage.SetActive (true);
			topImage.GetComponent <Image> ().overrideSprite = spritesList [6];
			topImage.transform.GetChild (0).GetComponent <Text> ().text = "" + zebra;
			topImage.transform.GetChild (1).GetComponent <Text> ().text = "" + zebra;
		} else if (PlayerPrefs.GetInt ("LevelCondition") == 4) {
			coco = 3;
			topRemaining = 3;
			player.GetComponent <ElephantController> ().health = 20;
			topImage.SetActive (true);
			topImage.GetComponent <Image> ().overrideSprite = spritesList [0];
			topImage.transform.GetChild (0).GetComponent <Text> ().text = "" + coco;
			topImage.transform.GetChild (1).GetComponent <Text> ().text = "" + coco;
		} else if (PlayerPrefs.GetInt ("LevelCondition") == 5) {
			hipo = 2;
			topRemaining = 2;
			player.GetComponent <ElephantController> ().health = 20;
			topImage.SetActive (true);
			topImage.GetComponent <Image> ().overrideSprite = spritesList [2];
			topImage.transform.GetChild (0).GetComponent <Text> ().text = "" + hipo;
			topImage.transform.GetChild (1).GetComponent <Text> ().text = "" + hipo;
		} else if (PlayerPrefs.GetInt ("LevelCondition") == 6) {
			rino = 2;
			topRemaining = 2;
			player.GetComponent <ElephantController> ().health = 20;
			topImage.SetActive (true);
			topImage.GetComponent <Image> ().overrideSprite = spritesList [4];
			topImage.transform.GetChild (0).GetComponent <Text> ().text = "" + rino;
			topImage.transform.GetChild (1).GetComponent <Text> ().text = "" + rino;
		} else if (PlayerPrefs.GetInt ("LevelCondition") == 7) {
			// Levels 7 and 8 use two badges and levels 9 and 10 use three. Each remaining count
			// follows its badge, not a fixed animal.
			lion = 1;
			fox = 3;
			topRemaining = 1;
			middleRemaining = 3;
			player.GetComponent <ElephantController> ().health = 25;
			topImage.SetActive (true);
			topImage.GetComponent <Image> ().overrideSprite = spritesList [3];
			topImage.transform.GetChild (0).GetComponent <Text> ().text = "" + lion;
			topImage.transform.GetChild (1).GetComponent <Text> ().text = "" + lion;
			middleImage.SetActive (true);
			middleImage.GetComponent <Image> ().overrideSprite = spritesList [1];
			middleImage.transform.GetChild (0).GetComponent <Text> ().text = "" + fox;
			middleImage.transform.GetChild (1).GetComponent <Text> ().text = "" + fox;
		} else if (PlayerPrefs.GetInt ("LevelCondition") == 8) {
			rino = 2;
			stag = 3;
			topRemaining = 2;
			middleRemaining = 3;
			player.GetComponent <ElephantController> ().health = 30;
			topImage.SetActive (true);
			topImage.GetComponent <Image> ().overrideSprite = spritesList [4];
			topImage.transform.GetChild (0).GetComponent <Text> ().text = "" + rino;
			topImage.transform.GetChild (1).GetComponent <Text> ().text = "" + rino;
			middleImage.SetActive (true);
			middleImage.GetComponent <Image> ().overrideSprite = spritesList [5];
			middleImage.transform.GetChild (0).GetComponent <Text> ().text = "" + stag;
			middleImage.transform.GetChild (1).GetComponent <Text> ().text = "" + stag;
		} else if (PlayerPrefs.GetInt ("LevelCondition") == 9) {
			zebra = 4;
			stag = 1;
			fox = 2;
			topRemaining = 4;
			middleRemaining = 1;
			bottomRemaining = 2;
			player.GetComponent <ElephantController> ().health = 40;
			topImage.SetActive (true);
			topImage.GetComponent <Image> ().overrideSprite = spritesList [6];
			topImage.transform.GetChild (0).GetComponent <Text> ().text = "" + zebra;
			topImage.transform.GetChild (1).GetComponent <Text> ().text = "" + zebra;
			middleImage.SetActive (true);
			middleImage.GetComponent <Image> ().overrideSprite = spritesList [5];
			middleImage.transform.GetChild (0).GetComponent <Text> ().text = "" + stag;
			middleImage.transform.GetChild (1).GetComponent <Text> ().text = "" + stag;
			bottomImage.SetActive (true);
			bottomImage.GetComponent <Image> ().overrideSprite = spritesList [1];
			bottomImage.transform.GetChild (0).GetComponent <Text> ().text = "" + fox;
			bottomImage.transform.GetChild (1).GetComponent <Text> ().text = "" + fox;
		} else {
			// Only the final branch hides child 15.
			transform.GetChild (15).gameObject.SetActive (false);
			lion = 3;
			coco = 2;
			fox = 1;
			topRemaining = 3;
			middleRemaining = 2;
			bottomRemaining = 1;
			player.GetComponent <ElephantController> ().health = 40;
			topImage.SetActive (true);
			topImage.GetComponent <Image> ().overrideSprite = spritesList [3];
			topImage.transform.GetChild (0).GetComponent <Text> ().text = "" + lion;
			topImage.transform.GetChild (1).GetComponent <Text> ().text = "" + lion;
			middleImage.SetActive (true);
			middleImage.GetComponent <Image> ().overrideSprite = spritesList [0];
			middleImage.transform.GetChild (0).GetComponent <Text> ().text = "" + coco;
			middleImage.transform.GetChild (1).GetComponent <Text> ().text = "" + coco;
			bottomImage.SetActive (true);
			bottomImage.GetComponent <Image> ().overrideSprite = spritesList [1];
			bottomImage.transform.GetChild (0).GetComponent <Text> ().text = "" + fox;
			bottomImage.transform.GetChild (1).GetComponent <Text> ().text = "" + fox;
		}
	}

	/// <summary>
	/// The tag picks which badge counts down; the win test reads only the Animal counters, so the
	/// badge text and the win can drift apart if those counters change without a call here.
	/// </summary>
	public void WinningCondiotion (string tag) {
		if (PlayerPrefs.GetInt ("LevelCondition") == 1) {
			if (tag == "Stag") {
				// Single-target levels decrement without a floor, unlike the guarded multi-target
				// branches below.
				topImage.transform.GetChild (0).GetComponent <Text> ().text = "" + (--topRemaining);
			}
			// With one target the count meets it on the kill that completes the level. Levels with
			// several targets check with <=, as one count may pass its target before the others.
			if (stag == Animal.stag) {
				Invoke ("ShowDialouge", 2f);
				print ("Level Complete");
			}
		} else if (PlayerPrefs.GetInt ("LevelCondition") == 2) {
			if (tag == "Fox") {
				topImage.transform.GetChild (0).GetComponent <Text> ().text = "" + (--topRemaining);
			}
			if (fox == Animal.fox) {
				Invoke ("ShowDialouge", 2f);
				print ("Level Complete");
			}
		} else if (PlayerPrefs.GetInt ("LevelCondition") == 3) {
			if (tag == "Zebra") {
				topImage.transform.GetChild (0).GetComponent <Text> ().text = "" + (--topRemaining);
			}
			if (zebra == Animal.zebra) {
				Invoke ("ShowDialouge", 2f);
				print ("Level Complete");
			}
		} else if (PlayerPrefs.GetInt ("LevelCondition") == 4) {
			if (tag == "Coco") {
				topImage.transform.GetChild (0).GetComponent <Text> ().text = "" + (--topRemaining);
			}
			if (coco == Animal.coco) {
				Invoke ("ShowDialouge", 2f);
				print ("Level Complete");
			}
		} else if (PlayerPrefs.GetInt ("LevelCondition") == 5) {
			if (tag == "Hipo") {
				topImage.transform.GetChild (0).GetComponent <Text> ().text = "" + (--topRemaining);
			}
			if (hipo == Animal.hipo) {
				Invoke ("ShowDialouge", 2f);
				print ("Level Complete");
			}
		} else if (PlayerPrefs.GetInt ("LevelCondition") == 6) {
			if (tag == "Rino") {
				topImage.transform.GetChild (0).GetComponent <Text> ().text = "" + (--topRemaining);
			}
			if (rino == Animal.rino) {
				Invoke ("ShowDialouge", 2f);
				print ("Level Complete");
			}
		} else if (PlayerPrefs.GetInt ("LevelCondition") == 7) {
			// The > 0 guard stops a badge at zero when more of that animal are killed after its
			// target is met; else-if is enough because a tag matches at most one badge.
			if (tag == "Lion" && topRemaining > 0) {
				topImage.transform.GetChild (0).GetComponent <Text> ().text = "" + (--topRemaining);
			} else if (tag == "Fox" && middleRemaining > 0) {
				middleImage.transform.GetChild (0).GetComponent <Text> ().text = "" + (--middleRemaining);
			}
			// Example: with targets lion 1 and fox 3, Animal.lion 1 and Animal.fox 2 fail the
			// test; the third fox makes both hold and schedules the dialogue.
			if (lion <= Animal.lion && fox <= Animal.fox) {
				Invoke ("ShowDialouge", 2f);
				print ("Level Complete");
			}
		} else if (PlayerPrefs.GetInt ("LevelCondition") == 8) {
			if (tag == "Rino" && topRemaining > 0) {
				topImage.transform.GetChild (0).GetComponent <Text> ().text = "" + (--topRemaining);
			} else if (tag == "Stag" && middleRemaining > 0) {
				middleImage.transform.GetChild (0).GetComponent <Text> ().text = "" + (--middleRemaining);
			}
			if (rino <= Animal.rino && stag <= Animal.stag) {
				Invoke ("ShowDialouge", 2f);
				print ("Level Complete");
			}
		} else if (PlayerPrefs.GetInt ("LevelCondition") == 9) {
			// Level 9 checks the middle and bottom badges before the top one, but as the tags
			// differ the order does not change the result.
			if (tag == "Stag" && middleRemaining > 0) {
				middleImage.transform.GetChild (0).GetComponent <Text> ().text = "" + (--middleRemaining);
			} else if (tag == "Fox" && bottomRemaining > 0) {
				bottomImage.transform.GetChild (0).GetComponent <Text> ().text = "" + (--bottomRemaining);
			} else if (tag == "Zebra" && topRemaining > 0) {
				topImage.transform.GetChild (0).GetComponent <Text> ().text = "" + (--topRemaining);
			}
			if (stag <= Animal.stag && fox <= Animal.fox && zebra <= Animal.zebra) {
				Invoke ("ShowDialouge", 2f);
				print ("Level Complete");
			}
		} else {
			if (tag == "Lion" && topRemaining > 0) {
				topImage.transform.GetChild (0).GetComponent <Text> ().text = "" + (--topRemaining);
			} else if (tag == "Coco" && middleRemaining > 0) {
				middleImage.transform.GetChild (0).GetComponent <Text> ().text = "" + (--middleRemaining);
			} else if (tag == "Fox" && bottomRemaining > 0) {
				bottomImage.transform.GetChild (0).GetComponent <Text> ().text = "" + (--bottomRemaining);
			}
			if (lion <= Animal.lion && coco <= Animal.coco && fox <= Animal.fox) {
				Invoke ("ShowDialouge", 2f);
				print ("Level Complete");
			}
		}
	}

	/// <summary>
	/// Called 2 seconds after the winning kill; it opens child 17 and that child's first child,
	/// then LoadLevel follows 2 seconds later.
	/// </summary>
	void ShowDialouge () {
		transform.GetChild (17).gameObject.SetActive (true);
		transform.GetChild (17).transform.GetChild (0).gameObject.SetActive (true);

		Invoke ("LoadLevel", 2f);
	}

	void LoadLevel () {
		// GameOver reads Condition 1 as a completed level and shows its win panel.
		PlayerPrefs.SetInt ("Condition", 1);
		can.GetChild (can.childCount - 3).gameObject.SetActive (true);
		Application.LoadLevel ("GameOver");
	}

	/// <summary>
	/// Audio is silenced whatever the preference; the icon only shows the preference, which Resume
	/// applies again on the way out.
	/// </summary>
	public void Pause () {
		transform.GetChild (18).gameObject.SetActive (true);
		AdMediator.showInterstitial ();
		AudioListener.pause = true;
		AudioListener.volume = 0f;
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			sou.GetComponent <Image> ().overrideSprite = muteImage;
		} else {
			sou.GetComponent <Image> ().overrideSprite = soundImage;
		}
		// A zero timeScale also holds back scaled-time Invokes, so a pending level-complete
		// dialogue waits until play resumes.
		Time.timeScale = 0f;

	}
	/// <summary>
	/// Restores the audio from the Sound preference before playing the click, so the click is heard
	/// unless the player has muted.
	/// </summary>
	public void Resume () {
		Time.timeScale = 1f;
		transform.GetChild (18).gameObject.SetActive (false);
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			AudioListener.pause = true;
			AudioListener.volume = 0f;
		} else {
			PlayerPrefs.SetInt ("Sound", 0);
			AudioListener.pause = false;
			AudioListener.volume = 1f;
		}
		Click ();
	}
	public void MainMenu () {
		Time.timeScale = 1f;
		Click ();
		// The third-from-last child is activated before the scene load, so it is visible while the
		// next scene loads.
		transform.GetChild (transform.childCount - 3).gameObject.SetActive (true);
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			AudioListener.pause = true;
			AudioListener.volume = 0f;
		} else {
			PlayerPrefs.SetInt ("Sound", 0);
			AudioListener.pause = false;
			AudioListener.volume = 1f;
		}
		Application.LoadLevel ("MainMenu");
	}
	public void Restart () {
		Time.timeScale = 1f;
		Click ();
		transform.GetChild (transform.childCount - 3).gameObject.SetActive (true);
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			AudioListener.pause = true;
			AudioListener.volume = 0f;
		} else {
			PlayerPrefs.SetInt ("Sound", 0);
			AudioListener.pause = false;
			AudioListener.volume = 1f;
		}
		// The same scene serves every level; Start picks the level from LevelCondition, which this
		// does not change, so the current level restarts.
		Application.LoadLevel ("Level1");
	}

	/// <summary>
	/// Toggles the preference and applies it at once: 1 becomes 0 and unmutes, anything else
	/// becomes 1 and mutes.
	/// </summary>
	public void Sound () {
		if(PlayerPrefs.GetInt ("Sound") == 1) {
			AudioListener.pause = false;
			AudioListener.volume = 1f;
			sou.GetComponent <Image> ().overrideSprite = soundImage;
			PlayerPrefs.SetInt ("Sound", 0);
		} else {
			AudioListener.pause = true;
			AudioListener.volume = 0f;
			sou.GetComponent <Image> ().overrideSprite = muteImage;

			PlayerPrefs.SetInt ("Sound", 1);
		}
	}


	void Click () {
		aud.PlayOneShot (clikSound);
	}

	/// <summary>
	/// Opens child 19 and freezes play until SkipLevelYes or SkipLevelNo sets timeScale back to 1.
	/// </summary>
	public void SkipLevel () {
		transform.GetChild (19).gameObject.SetActive (true);
		AudioListener.pause = true;
		AudioListener.volume = 0f;
		Time.timeScale = 0f;
	}

	/// <summary>
	/// timeScale is reset first because the 3-second Invoke runs on scaled time and would never
	/// fire at zero.
	/// </summary>
	public void SkipLevelYes () {
		Time.timeScale = 1f;
		Click ();
		AdMediator.showVideo ();
		transform.GetChild (transform.childCount - 3).gameObject.SetActive (true);
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			AudioListener.pause = true;
			AudioListener.volume = 0f;
		} else {
			PlayerPrefs.SetInt ("Sound", 0);
			AudioListener.pause = false;
			AudioListener.volume = 1f;
		}
		// Condition 3 makes GameOver show the skip panel with the level number, without the lose
		// sound.
		PlayerPrefs.SetInt ("Condition", 3);
		Invoke ("LoadLevelAfterSkip", 3f);
	}

	public void SkipLevelNo () {
		Time.timeScale = 1f;
		transform.GetChild (19).gameObject.SetActive (false);
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			AudioListener.pause = true;
			AudioListener.volume = 0f;
		} else {
			PlayerPrefs.SetInt ("Sound", 0);
			AudioListener.pause = false;
			AudioListener.volume = 1f;
		}
		Click ();
	}

	/// <summary>
	/// Unlike LoadLevel, it sets no Condition, since SkipLevelYes has already stored 3.
	/// </summary>
	void LoadLevelAfterSkip () {
		Application.LoadLevel ("GameOver");
	}
}
