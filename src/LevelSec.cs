/*
 * Drives the level-select screen. Start reads the unlocked count from the UnlockedLevel pref,
 * makes that many buttons clickable, and binds each button to the public method named Level plus
 * its one-based position. Each Level method plays a click, records its number and, if unlocked,
 * shows the loading object and starts a delayed scene load. BackButton uses the same delay to
 * return to MainMenu.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;
using UnityEngine.UI;

public class LevelSec : MonoBehaviour {

	public Transform levels;
	public GameObject loading;
	public AudioClip clickButton;

	private System.Type classType;
	private AudioSource aud;
	private int unlockLevelNum,selectedLevel;
	// Use this for initialization
	void Start () {
		print (PlayerPrefs.GetInt("LevelCondition") + " UnlockLevel");
	print (PlayerPrefs.GetInt("UnlockedLevel") + " Coundion");

		classType = this.GetType();
		aud = GetComponent<AudioSource>();
		
		// A missing key reads as 0, so on first run the pref is set to 1 and level 1 starts
		// unlocked.
		if(PlayerPrefs.GetInt("UnlockedLevel") == 0)
		{
			PlayerPrefs.SetInt("UnlockedLevel", 1);
			unlockLevelNum = PlayerPrefs.GetInt("UnlockedLevel");
		}
		else
		{
			unlockLevelNum = PlayerPrefs.GetInt("UnlockedLevel");
		}

		// Enables the first N buttons and each one's first child; with UnlockedLevel 3, children 0
		// to 2 are enabled.
		for(int i = 0; i < PlayerPrefs.GetInt("UnlockedLevel");i++)
		{
			levels.GetChild(i).GetComponent<Button>().interactable = true;
			levels.GetChild(i).GetChild(0).gameObject.SetActive(true);
		}
		for(int t = 0; t < levels.childCount; t++)
		{
			// Child t maps to method Level(t+1), so the third button calls Level3.
			MethodInfo lminfo = classType.GetMethod("Level" + (t + 1));
			// lminfo is declared inside the loop, so each lambda captures its own method rather
			// than the last one.
			levels.GetChild(t).GetComponent<Button>().onClick.AddListener(() => 
			{
				lminfo.Invoke(this, null);
			});
		}
	}

	//lvl
	public void Level1()
	{
		Click();
		print ("Leeb");
		selectedLevel = 1;
		PlayerPrefs.SetInt("Level",selectedLevel);
		// unlockLevelNum is read once in Start, so changes to UnlockedLevel are not seen until
		// this scene runs again.
		if(unlockLevelNum >= selectedLevel)
		{
			loading.gameObject.SetActive(true);
			StartCoroutine(LoadLevel());
		}
		
	}
	//lvl
	public void Level2()
	{
		Click();
		selectedLevel = 2;
		PlayerPrefs.SetInt("Level",selectedLevel);
		if(unlockLevelNum >= selectedLevel)
		{
			loading.gameObject.SetActive(true);
			StartCoroutine(LoadLevel());
		}
		
	}
	//lvl
	public void Level3()
	{
		Click();
		selectedLevel = 3;
		PlayerPrefs.SetInt("Level",selectedLevel);
		if(unlockLevelNum >= selectedLevel)
		{
			loading.gameObject.SetActive(true);
			StartCoroutine(LoadLevel());
		}
		
	}
	//lvl
	public void Level4()
	{
		Click();
		selectedLevel = 4;
		PlayerPrefs.SetInt("Level",selectedLevel);
		if(unlockLevelNum >= selectedLevel)
		{
			loading.gameObject.SetActive(true);
			StartCoroutine(LoadLevel());
		}
		
	}

	//lvl
	public void Level5()
	{
		Click();
		selectedLevel = 5;
		PlayerPrefs.SetInt("Level",selectedLevel);
		if(unlockLevelNum >= selectedLevel)
		{
			loading.gameObject.SetActive(true);
			StartCoroutine(LoadLevel());
		}
		
	}

	//lvl
	public void Level6()
	{
		Click();
		selectedLevel = 6;
		PlayerPrefs.SetInt("Level",selectedLevel);
		if(unlockLevelNum >= selectedLevel)
		{
			loading.gameObject.SetActive(true);
			StartCoroutine(LoadLevel());
		}

	}

	//lvl
	public void Level7()
	{
		Click();
		selectedLevel = 7;
		PlayerPrefs.SetInt("Level",selectedLevel);
		if(unlockLevelNum >= selectedLevel)
		{
			loading.gameObject.SetActive(true);
			StartCoroutine(LoadLevel());
		}

	}

	//lvl
	public void Level8()
	{
		Click();
		selectedLevel = 8;
		PlayerPrefs.SetInt("Level",selectedLevel);
		if(unlockLevelNum >= selectedLevel)
		{
			loading.gameObject.SetActive(true);
			StartCoroutine(LoadLevel());
		}

	}

	//lvl
	public void Level9()
	{
		Click();
		selectedLevel = 9;
		PlayerPrefs.SetInt("Level",selectedLevel);
		if(unlockLevelNum >= selectedLevel)
		{
			loading.gameObject.SetActive(true);
			StartCoroutine(LoadLevel());
		}

	}

	//lvl
	public void Level10()
	{
		Click();
		selectedLevel = 10;
		PlayerPrefs.SetInt("Level",selectedLevel);
		if(unlockLevelNum >= selectedLevel)
		{
			loading.gameObject.SetActive(true);
			StartCoroutine(LoadLevel());
		}

	}

	public void BackButton()
	{
		Click();
		loading.gameObject.SetActive(true);
		StartCoroutine(LoadMain());
	}

	IEnumerator LoadMain()
	{
		yield return new WaitForSeconds(2f);
		Application.LoadLevel("MainMenu");
	}

	/// <summary>
	/// Every level loads the same Level1 scene; the chosen number travels through the Level and
	/// LevelCondition prefs.
	/// </summary>
	IEnumerator LoadLevel()
	{
		// The two-second wait leaves the loading object on screen before the synchronous load.
		yield return new WaitForSeconds(2f);
		PlayerPrefs.SetInt("LevelCondition",selectedLevel);
		Application.LoadLevel("Level1");
	}

	void Click()
	{
		aud.PlayOneShot(clickButton);
	}
}
