/*
 * Runs the main menu. It applies and toggles the Sound pref, switches the car-control choice
 * stored in CarControl with matching indicator objects, opens and closes the settings panel, and
 * handles play, quit and quit-cancel buttons. Escape quits at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

	public GameObject sou,mut,loading,steering,tilt,button,quit;
	public Sprite sound,mute;
	public AudioClip clickButton;

	private AudioSource aud;

	// Use this for initialization
	void Start () {
		aud = GetComponent<AudioSource> ();
		// Sound 0 means audio on and 1 means muted; a missing key reads 0, so sound starts on.
		if (PlayerPrefs.GetInt ("Sound") == 0) {
			sou.GetComponent<Image>().overrideSprite = sound;
			AudioListener.pause = false;
			AudioListener.volume = 1;
		} else {
			sou.GetComponent<Image>().overrideSprite = mute;
			AudioListener.pause = true;
			AudioListener.volume = 0;
		}
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}

	public void Play()
	{
		Click();
		AdMediator.showInterstitial();
		loading.SetActive (true);
		Application.LoadLevel ("LevelSelection");
	}

	public void MoreGames()
	{
		Click();
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Studio");
	}

	public void Sound()
	{
		if (PlayerPrefs.GetInt ("Sound") == 0) {
			PlayerPrefs.SetInt("Sound",1);
			sou.GetComponent<Image>().overrideSprite = mute;
			AudioListener.pause = true;
			AudioListener.volume = 0;
		} else {
			PlayerPrefs.SetInt("Sound",0);
			sou.GetComponent<Image>().overrideSprite = sound;
			AudioListener.pause = false;
			AudioListener.volume = 1;
			// The click plays only after unpausing, since a paused listener would not be heard.
			Click();
		}
	}

	public void Setting()
	{
		// The settings panel is this object's third child, index 2.
		transform.GetChild (2).gameObject.SetActive (true);
	}

	public void SettingClose()
	{
		transform.GetChild (2).gameObject.SetActive (false);
	}

	public void Steering()
	{
		// CarControl stores 0 for steering, 1 for tilt and 2 for buttons; only the matching
		// indicator stays active.
		PlayerPrefs.SetInt ("CarControl",0);
		steering.SetActive (true);
		tilt.SetActive (false);
		button.SetActive (false);
	}

	public void Telt()
	{
		PlayerPrefs.SetInt ("CarControl",1);
		steering.SetActive (false);
		tilt.SetActive (true);
		button.SetActive (false);
	}

	public void ButtonContol()
	{
		PlayerPrefs.SetInt ("CarControl",2);
		steering.SetActive (false);
		tilt.SetActive (false);
		button.SetActive (true);
	}

	public void Yes()
	{
		Click();
		Application.Quit ();
	}

	public void No()
	{
		Click();
		quit.SetActive (false);
	}

	void Click()
	{
		aud.PlayOneShot(clickButton);
	}
}
