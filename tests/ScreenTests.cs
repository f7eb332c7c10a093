/*
 * Loads each screen that is not a level (Splash, MainMenu, LevelSelection and GameOver) through
 * Game.Load with chosen prefs, then calls the screen's button handlers directly. The tests check
 * saved prefs, the loaded scene, audio listener state, recorded clips, opened URLs and quit calls.
 * Ad requests are detected from console output captured by Game.Log.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests {
	[Fact]
	public void SplashKeepsTheScreenAwakeAndLoadsTheMainMenu () {
		Game.Load ("Splash");
		Game.Find<Loading> ().LoadLevel ();
		Assert.Equal (SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}

	/// <summary>
	/// A saved Sound of 1 means muted, so the mute sprite shows and the listener is paused.
	/// Unmuting sets the pref to 0, sets volume to 1 and plays one click. Muting again sets volume
	/// to 0 without a click, so the count stays at 1.
	/// </summary>
	[Fact]
	public void MenuSoundFollowsTheSavedSettingAndClicksOnlyWhenUnmuted () {
		Game.Load ("MainMenu", ("Sound", 1));
		var menu = Game.Find<MainMenu> ();
		var button = menu.sou.GetComponent<Image> ();
		Assert.Same (menu.mute, button.overrideSprite);
		Assert.True (AudioListener.pause);
		menu.Sound ();
		Assert.Equal (0, PlayerPrefs.GetInt ("Sound"));
		Assert.Same (menu.sound, button.overrideSprite);
		Assert.Equal ((false, 1f, 1), (AudioListener.pause, AudioListener.volume, Game.Played (menu)));
		menu.Sound ();
		Assert.Equal ((1, true, 0f, 1), (PlayerPrefs.GetInt ("Sound"), AudioListener.pause, AudioListener.volume, Game.Played (menu)));
	}

	[Fact]
	public void MenuPlayShowsAnAdAndLoadingThenTheLevelSelection () {
		Game.Load ("MainMenu");
		var menu = Game.Find<MainMenu> ();
		Assert.Contains ("interstitial", Game.Log (menu.Play));
		Assert.True (menu.loading.activeSelf);
		Assert.Equal (1, Game.Played (menu));
		Assert.Equal ("LevelSelection", Application.loadedLevelName);
	}

	[Fact]
	public void MenuMoreGamesOpensTheDeveloperPage () {
		Game.Load ("MainMenu");
		var menu = Game.Find<MainMenu> ();
		menu.MoreGames ();
		Assert.Equal (1, Game.Played (menu));
		Assert.Contains ("store/apps/developer", Assert.Single (Application.openedURLs));
	}

	/// <summary>
	/// Steering saves 0, Telt saves 1 and ButtonContol saves 2. The order 2, 0, 1 makes each choice
	/// hide the panel the previous choice showed. Child 2 of the menu is the settings panel.
	/// </summary>
	[Fact]
	public void MenuSettingsSaveTheControlAndShowOnlyItsPanel () {
		Game.Load ("MainMenu");
		var menu = Game.Find<MainMenu> ();
		menu.Setting ();
		Assert.True (Game.Child (menu, 2).activeSelf);
		var choices = new Action [] { menu.Steering, menu.Telt, menu.ButtonContol };
		foreach (var n in new [] { 2, 0, 1 }) {
			choices [n] ();
			Assert.Equal (n, PlayerPrefs.GetInt ("CarControl"));
			Assert.Equal (new [] { n == 0, n == 1, n == 2 }, new [] { menu.steering.activeSelf, menu.tilt.activeSelf, menu.button.activeSelf });
		}
		menu.SettingClose ();
		Assert.False (Game.Child (menu, 2).activeSelf);
	}

	/// <summary>
	/// A frame without Escape must not quit. Escape and then Yes make two quit calls in total.
	/// </summary>
	[Fact]
	public void MenuQuitsOnEscapeOrYesAndNoHidesThePanel () {
		Game.Load ("MainMenu");
		var menu = Game.Find<MainMenu> ();
		Host.Frame ();
		Assert.Equal (0, Application.quitCalls);
		Input.pressed.Add (KeyCode.Escape);
		Host.Frame ();
		menu.Yes ();
		Assert.Equal (2, Application.quitCalls);
		menu.quit.SetActive (true);
		menu.No ();
		Assert.False (menu.quit.activeSelf);
	}

	/// <summary>
	/// Buttons are found by the name "Level n".
	/// </summary>
	static Button Level (int n) { return GameObject.Find ("Level " + n).GetComponent<Button> (); }

	/// <summary>
	/// With no pref given, UnlockedLevel reads 1, so only level 1 is interactable. The load is
	/// expected between 1.9 and 2.1 seconds after the click.
	/// </summary>
	[Fact]
	public void LevelSelectionOpensAnUnlockedLevelTwoSecondsLater () {
		Game.Load ("LevelSelection");
		Assert.Equal (1, PlayerPrefs.GetInt ("UnlockedLevel"));
		Assert.Equal (new [] { true, false }, new [] { Level (1).interactable, Level (2).interactable });
		Level (1).onClick.Invoke ();
		Assert.True (Game.Find<LevelSec> ().loading.activeSelf);
		Host.Run (1.9f);
		Assert.Equal ("LevelSelection", Application.loadedLevelName);
		Host.Run (0.2f);
		Assert.Equal (("Level1", 1), (Application.loadedLevelName, PlayerPrefs.GetInt ("LevelCondition")));
	}

	/// <summary>
	/// The locked level 4 button is invoked directly, bypassing interactable. It must only save
	/// Level 4, with no loading panel and no scene change. Level 3 then proves that each button n
	/// sets LevelCondition n.
	/// </summary>
	[Fact]
	public void LevelSelectionOnlySavesALockedLevelAndWiresEachButtonToItsLevel () {
		Game.Load ("LevelSelection", ("UnlockedLevel", 3));
		Assert.True (Level (3).interactable && !Level (4).interactable);
		Level (4).onClick.Invoke ();
		Host.Run (3);
		Assert.Equal (("LevelSelection", 4), (Application.loadedLevelName, PlayerPrefs.GetInt ("Level")));
		Assert.False (Game.Find<LevelSec> ().loading.activeSelf);
		Level (3).onClick.Invoke ();
		Host.Run (2.1f);
		Assert.Equal (3, PlayerPrefs.GetInt ("LevelCondition"));
	}

	[Fact]
	public void LevelSelectionBackLoadsTheMainMenuTwoSecondsLater () {
		Game.Load ("LevelSelection");
		Game.Find<LevelSec> ().BackButton ();
		Host.Run (2.1f);
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}

	/// <summary>
	/// Conditions 1 to 4 show panel condition minus 1. Conditions 2 and 4 play the lose clip. Only
	/// condition 1 shows the rate prompt. Condition 3 names the skipped level from LevelCondition.
	/// </summary>
	[Theory]
	[InlineData (1, 0, false)]
	[InlineData (2, 1, true)]
	[InlineData (3, 2, false)]
	[InlineData (4, 3, true)]
	public void GameOverShowsThePanelForTheCondition (int condition, int panel, bool loseSound) {
		string log = Game.Log (() => Game.Load ("GameOver", ("Condition", condition), ("LevelCondition", 4)));
		var over = Game.Find<GameOver> ();
		Assert.Contains ("interstitial", log);
		for (int i = 0; i < 4; i++) Assert.Equal (i == panel, Game.Child (over, 0, i).activeSelf);
		Assert.Equal (loseSound ? 1 : 0, Game.Played (over));
		Assert.Equal (condition == 1, over.rateUs.activeSelf);
		if (condition == 3) Assert.Equal ("You skipped level 4", Game.Child (over, 0, 2, 7).GetComponent<Text> ().text);
	}

	/// <summary>
	/// Child 0, 0, 5 of the win panel is shown on level 9 and hidden on level 10. A saved RateUs of
	/// 1 hides the prompt.
	/// </summary>
	[Fact]
	public void GameOverHidesNextOnTheLastLevelAndTheRatePromptOnceAnswered () {
		Game.Load ("GameOver", ("Condition", 1), ("LevelCondition", 9), ("RateUs", 1));
		Assert.True (Game.Child (Game.Find<GameOver> (), 0, 0, 5).activeSelf);
		Assert.False (Game.Find<GameOver> ().rateUs.activeSelf);
		Game.Load ("GameOver", ("Condition", 1), ("LevelCondition", 10));
		Assert.False (Game.Child (Game.Find<GameOver> (), 0, 0, 5).activeSelf);
	}

	/// <summary>
	/// From level 4 with 4 unlocked, Next goes to 5 and unlocks 5. Level 10 stays at 10. From level
	/// 2 with 5 unlocked, Next goes to 3 and keeps 5, so the unlocked level is never lowered.
	/// Level1 is always the scene loaded.
	/// </summary>
	[Theory]
	[InlineData (4, 4, 5, 5)]
	[InlineData (10, 10, 10, 10)]
	[InlineData (2, 5, 3, 5)]
	public void GameOverNextUnlocksOrAdvancesNeverPastTen (int level, int unlocked, int nextLevel, int nextUnlocked) {
		Game.Load ("GameOver", ("Condition", 1), ("LevelCondition", level), ("UnlockedLevel", unlocked));
		Game.Find<GameOver> ().Next ();
		Assert.Equal (("Level1", nextLevel, nextUnlocked), (Application.loadedLevelName, PlayerPrefs.GetInt ("LevelCondition"), PlayerPrefs.GetInt ("UnlockedLevel")));
	}

	/// <summary>
	/// Cross only fades the prompt. Facebook fades it and saves RateUs 1. GooglePlay, after the
	/// pref is reset, does the same and records the only opened URL. The second load gives MainMenu
	/// a fresh GameOver scene.
	/// </summary>
	[Fact]
	public void GameOverButtonsLoadTheirScenesAndAnswerTheRatePrompt () {
		Game.Load ("GameOver", ("Condition", 1));
		var over = Game.Find<GameOver> ();
		var fades = over.rateUs.GetComponent<Animation> ().played;
		over.Cross ();
		Assert.Equal ((1, 0), (fades.Count, PlayerPrefs.GetInt ("RateUs")));
		over.Facebook ();
		Assert.Equal ((2, 1), (fades.Count, PlayerPrefs.GetInt ("RateUs")));
		PlayerPrefs.SetInt ("RateUs", 0);
		over.GooglePlay ();
		Assert.Equal ((3, 1), (fades.Count, PlayerPrefs.GetInt ("RateUs")));
		Assert.Contains ("store/apps/details", Assert.Single (Application.openedURLs));
		over.Restart ();
		Assert.Equal ("Level1", Application.loadedLevelName);
		Game.Load ("GameOver");
		Game.Find<GameOver> ().MainMenu ();
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}
}
