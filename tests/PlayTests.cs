/*
 * Each test loads Level1 through Play, which picks the level by the LevelCondition pref, and then
 * drives the scene with Host frames, timed runs and trigger touches. The tests assert on animator
 * floats and triggers, health, played clips, prefs and the loaded scene name. They also read the
 * GameManager's UI children by fixed index: 0 timer, 1 and 5 badge or bar holders, 15, 17 for the
 * end dialogs, 18 pause and 19 skip. Animal kill counters are static and shared, so several tests
 * preset them so that a single kill completes a target.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests {
	/// <summary>
	/// The level number only sets the pref. The scene is always Level1, and the player is found by
	/// its Player tag after the first frame.
	/// </summary>
	static GameObject Play (int level) {
		Game.Load ("Level1", ("LevelCondition", level));
		return GameObject.FindWithTag ("Player");
	}

	static GameManager Manager { get { return Game.Find<GameManager> (); } }
	static Animal Beast (string species) { return GameObject.Find (species).GetComponent<Animal> (); }
	/// <summary>
	/// Keeps hitting until health is zero or below. It ends only because each Hit lowers health.
	/// </summary>
	static void Kill (string species) { for (var a = Beast (species); a.health > 0;) a.Hit (); }
	/// <summary>
	/// From the tests that use it, child 0 is the sight range, 1 the reach range and 2 the trunk
	/// range.
	/// </summary>
	static GameObject Sensor (GameObject player, int child) { return player.transform.GetChild (child).gameObject; }

	/// <summary>
	/// The cosine of the angle between a's forward and the direction to b must exceed 0.99, which
	/// is within about 8 degrees. If both positions coincide, the magnitude is zero, the result is
	/// NaN and the check fails.
	/// </summary>
	static bool Faces (Component a, Component b) {
		Vector3 d = b.transform.position - a.transform.position, f = a.transform.forward;
		return (f.x * d.x + f.y * d.y + f.z * d.z) / d.magnitude > 0.99f;
	}

	/// <summary>
	/// Each row gives the level, the elephant's starting health and one "sprite count" string per
	/// active badge, from top to bottom. For example, level 7 expects two badges, "lion 1" and "fox
	/// 3".
	/// </summary>
	[Theory]
	[InlineData (1, 10, "stag 1")]
	[InlineData (2, 10, "fox 2")]
	[InlineData (3, 15, "zebra 3")]
	[InlineData (4, 20, "coco 3")]
	[InlineData (5, 20, "hipo 2")]
	[InlineData (6, 20, "rino 2")]
	[InlineData (7, 25, "lion 1", "fox 3")]
	[InlineData (8, 30, "rino 2", "stag 3")]
	[InlineData (9, 40, "zebra 4", "stag 1", "fox 2")]
	[InlineData (10, 40, "lion 3", "coco 2", "fox 1")]
	public void LevelSetupZeroesKillsAndSetsTargetsBadgesAndHealth (int level, float health, params string[] targets) {
		// Presetting the counters to 4 makes the next assertion prove that loading a level zeroes
		// them.
		Animal.fox = Animal.stag = 4;
		var player = Play (level);
		Assert.Equal ((0, 0), (Animal.fox, Animal.stag));
		Assert.Equal (health, player.GetComponent<ElephantController> ().health);
		var badges = new [] { Manager.topImage, Manager.middleImage, Manager.bottomImage };
		Assert.Equal (targets.Length, badges.Count (b => b.activeSelf));
		for (int i = 0; i < targets.Length; i++) {
			// Each badge has two Text children, and both must show the same remaining count.
			var texts = new [] { 0, 1 }.Select (n => Game.Child (badges [i].transform, n).GetComponent<Text> ().text).ToArray ();
			Assert.Equal (targets [i], badges [i].GetComponent<Image> ().overrideSprite.name + " " + texts [0]);
			Assert.Equal (texts [0], texts [1]);
		}
		// Child 15 of the manager is expected to be active on every level but 10.
		Assert.Equal (level != 10, Game.Child (Manager, 15).activeSelf);
	}

	/// <summary>
	/// Moving forward for one second at Speed Walk 2 covers 2 units. Moving backward in the Amble
	/// state uses Speed Run 3, so the player moves 3 units back and ends 1 unit from the start. An
	/// input of 0.4 forward with full turn gives Run 0 and a yaw of 50 degrees after one second.
	/// </summary>
	[Fact]
	public void ElephantMovesWithTheAxesByTheCurrentStatesSpeed () {
		var player = Play (1);
		var anim = player.GetComponent<Animator> ();
		var start = player.transform.position;
		anim.SetFloat ("Speed Walk", 2);
		Input.axes ["Vertical"] = 1;
		Host.Run (1, 0.1f);
		Assert.Equal (0.11f, anim.GetFloat ("Run"));
		Assert.Equal (2, (player.transform.position - start).magnitude, 1);
		Input.axes ["Vertical"] = -1;
		anim.state = "Amble";
		anim.SetFloat ("Speed Run", 3);
		Host.Run (1, 0.1f);
		Assert.Equal (-0.11f, anim.GetFloat ("Run"));
		Assert.Equal (1, (player.transform.position - start).magnitude, 1);
		Input.axes ["Vertical"] = 0.4f;
		Input.axes ["Horizontal"] = 1;
		Host.Run (1, 0.1f);
		Assert.Equal (0, anim.GetFloat ("Run"));
		Assert.Equal (50, player.transform.eulerAngles.y, 0);
	}

	/// <summary>
	/// Switching run on makes Run 0.55, five times the walking 0.11, and plays the trunk clip.
	/// Switching it off returns Run to 0.11 and adds no sound.
	/// </summary>
	[Fact]
	public void ElephantRunTogglesAndSoundsTheTrunkWhenItTurnsOn () {
		var player = Play (1);
		var elephant = player.GetComponent<ElephantController> ();
		elephant.Run ();
		Input.axes ["Vertical"] = 1;
		Host.Frame ();
		Assert.Equal (0.55f, player.GetComponent<Animator> ().GetFloat ("Run"));
		Assert.Equal ("trunk", Assert.Single (player.GetComponent<AudioSource> ().played).name);
		elephant.Run ();
		Host.Frame ();
		Assert.Equal (0.11f, player.GetComponent<Animator> ().GetFloat ("Run"));
		Assert.Equal (1, Game.Played (player.transform));
	}

	/// <summary>
	/// The waypoint touch comes first so that only the animal in trunk range is hit. After the stag
	/// leaves the sensor, a second AttackMoment leaves its health at 2. Two clips are recorded in
	/// total.
	/// </summary>
	[Fact]
	public void ElephantAttackHitsTheAnimalInTrunkRange () {
		var player = Play (1);
		var elephant = player.GetComponent<ElephantController> ();
		var stag = Beast ("Stag");
		elephant.Attack ();
		Assert.Contains ("Attack", player.GetComponent<Animator> ().triggers);
		Host.Touch (Sensor (player, 2), GameObject.Find ("Point 0"));
		Host.Touch (Sensor (player, 2), stag.gameObject);
		elephant.AttackMoment ();
		Assert.Equal (2, stag.health);
		Host.Touch (Sensor (player, 2), stag.gameObject, false);
		elephant.AttackMoment ();
		Assert.Equal (2, stag.health);
		Assert.Equal (2, Game.Played (player.transform));
	}

	/// <summary>
	/// Touching waypoint i turns the zebra toward (i + 1) % 3, so the last point wraps to the
	/// first. Right after the loop only point 0 is active. The other points reappear after about
	/// two seconds.
	/// </summary>
	[Fact]
	public void AnimalPatrolsItsWaypointsAndBringsThemBackAfterTheLast () {
		Play (1);
		var zebra = Beast ("Zebra");
		var points = zebra.wayPoints;
		Assert.True (Faces (zebra, points.GetChild (0)));
		for (int i = 0; i < 3; i++) {
			Host.Touch (zebra.gameObject, points.GetChild (i).gameObject);
			Assert.True (Faces (zebra, points.GetChild ((i + 1) % 3)));
		}
		Assert.Equal (new [] { true, false, false }, new [] { 0, 1, 2 }.Select (i => points.GetChild (i).gameObject.activeSelf));
		Host.Run (2.1f);
		Assert.All (points.Cast<Transform> (), p => Assert.True (p.gameObject.activeSelf));
	}

	/// <summary>
	/// Level 7 starts the elephant at 25. The first bite in reach makes it 24, and the repeated
	/// bites over 4.1 seconds are checked as a range because they depend on timing. Leaving reach
	/// keeps the chase going. Leaving sight for 5 seconds stops the chase, sets Walk Run to 0 and
	/// stops the damage.
	/// </summary>
	[Fact]
	public void AnimalChasesInSightAndAttacksInReach () {
		var player = Play (7);
		var lion = Beast ("Lion");
		var elephant = player.GetComponent<ElephantController> ();
		Host.Touch (lion.gameObject, Sensor (player, 0));
		Assert.Equal ((true, 5f), (lion.follow, lion.GetComponent<Animator> ().GetFloat ("Walk Run")));
		Assert.Equal ("loin sound effect", Assert.Single (lion.GetComponent<AudioSource> ().played).name);
		player.transform.position = new Vector3 (-40, 0, 0);
		Host.Run (0.3f);
		Assert.True (Faces (lion, player.transform));
		Host.Touch (lion.gameObject, Sensor (player, 1));
		Assert.Equal (24, elephant.health);
		Host.Run (4.1f);
		Assert.InRange (elephant.health, 21, 23);
		Host.Touch (lion.gameObject, Sensor (player, 1), false);
		Assert.Equal ((true, 5f), (lion.follow, lion.GetComponent<Animator> ().GetFloat ("Walk Run")));
		Host.Touch (lion.gameObject, Sensor (player, 0), false);
		float health = elephant.health;
		Host.Run (5);
		Assert.Equal ((false, 0f, health), (lion.follow, lion.GetComponent<Animator> ().GetFloat ("Walk Run"), elephant.health));
	}

	/// <summary>
	/// The extra Hit after death must keep health at 0 and the count at 1. Level 2 targets 2 foxes,
	/// so the badge then reads 1. Gravity returns after about 5 seconds and the fox hides about 3
	/// seconds later. The scene stays Level1 because the target is not met.
	/// </summary>
	[Fact]
	public void AnimalDiesOnceIsCountedThenFallsAndHides () {
		Play (2);
		var fox = Beast ("Fox");
		Kill ("Fox");
		fox.Hit ();
		Assert.Equal ((0f, 1), (fox.health, Animal.fox));
		Assert.Contains ("Dead", fox.GetComponent<Animator> ().triggers);
		Assert.Equal ("1", Game.Child (Manager, 1, 0).GetComponent<Text> ().text);
		Assert.False (fox.GetComponent<BoxCollider> ().enabled || fox.GetComponent<Rigidbody> ().useGravity);
		Host.Run (5.1f);
		Assert.True (fox.GetComponent<Rigidbody> ().useGravity);
		Assert.True (fox.gameObject.activeSelf);
		Host.Run (3.1f);
		Assert.False (fox.gameObject.activeSelf);
		Assert.Equal ("Level1", Application.loadedLevelName);
	}

	/// <summary>
	/// Level 7 targets 1 lion and 3 foxes. With the fox count preset to 2, the lion kill alone
	/// shows no dialog. The fox kill then shows the win panel (17, 0) about two seconds later, and
	/// GameOver loads two seconds after that with Condition 1.
	/// </summary>
	[Fact]
	public void WinShowsTheDialogWhenEveryTargetIsMetThenLoadsGameOver () {
		Play (7);
		Animal.fox = 2;
		Kill ("Lion");
		Host.Run (3);
		Assert.False (Game.Child (Manager, 17).activeSelf);
		Kill ("Fox");
		Host.Run (2.1f);
		Assert.True (Game.Child (Manager, 17, 0).activeSelf);
		Host.Run (2.1f);
		Assert.Equal (("GameOver", 1), (Application.loadedLevelName, PlayerPrefs.GetInt ("Condition")));
	}

	/// <summary>
	/// Level 8 targets 2 rhinos and 3 stags. A third rhino kill leaves the badge at "0" instead of
	/// going below it. With the stag count preset to 2, one stag kill meets the last target.
	/// </summary>
	[Fact]
	public void WinComesAfterAnExtraKillOfOneTargetWhoseBadgeStopsAtZero () {
		Play (8);
		for (int i = 0; i < 3; i++) { Animal.rino++; Manager.WinningCondiotion ("Rino"); }
		Assert.Equal ("0", Game.Child (Manager, 1, 0).GetComponent<Text> ().text);
		Animal.stag = 2;
		Kill ("Stag");
		Host.Run (2.1f);
		Assert.True (Game.Child (Manager, 17, 0).activeSelf);
	}

	/// <summary>
	/// Level 1 starts at 10 health, so one hit scales the bar to 0.9. Ten more hits, one past
	/// death, must floor health and the bar at 0 and play the dead clip only once. The lose panel
	/// (17, 1) shows about two seconds later, and then GameOver loads with Condition 2.
	/// </summary>
	[Fact]
	public void ElephantHurtScalesTheBarAndDiesOnce () {
		var player = Play (1);
		var elephant = player.GetComponent<ElephantController> ();
		var bar = Game.Child (Manager, 5, 0).transform;
		elephant.Hit ();
		Assert.Equal (0.9f, bar.localScale.x, 3);
		for (int i = 0; i < 10; i++) elephant.Hit ();
		Assert.Equal ((0f, 0f, false), (elephant.health, bar.localScale.x, elephant.enabled));
		Assert.Equal (1, player.GetComponent<AudioSource> ().played.Count (c => c.name == "dead"));
		Host.Run (2.1f);
		Assert.True (Game.Child (Manager, 17, 1).activeSelf);
		Host.Run (2);
		Assert.Equal (("GameOver", 2), (Application.loadedLevelName, PlayerPrefs.GetInt ("Condition")));
	}

	/// <summary>
	/// Killing the only level 1 target leaves a win pending. While paused, 10 seconds of host time
	/// must not show the win dialog because the time scale is 0. Two Sound calls toggle the pref to
	/// 1 and back, and one clip is recorded by the time of Resume. After Resume, 4.1 seconds cover
	/// the dialog delay and the load delay.
	/// </summary>
	[Fact]
	public void PauseStopsTimeAndSoundUntilResumed () {
		Play (1);
		var manager = Manager;
		Kill ("Stag");
		Assert.Contains ("interstitial", Game.Log (manager.Pause));
		Assert.Equal ((true, true, 0f), (Game.Child (manager, 18).activeSelf, AudioListener.pause, Time.timeScale));
		Host.Run (10);
		Assert.False (Game.Child (manager, 17).activeSelf);
		manager.Sound ();
		Assert.Equal (1, PlayerPrefs.GetInt ("Sound"));
		manager.Sound ();
		manager.Resume ();
		Assert.Equal ((false, false, 1f, 1), (Game.Child (manager, 18).activeSelf, AudioListener.pause, Time.timeScale, Game.Played (manager)));
		Host.Run (4.1f);
		Assert.Equal ("GameOver", Application.loadedLevelName);
	}

	/// <summary>
	/// Both menu exits must put the time scale back to 1 after Pause set it to 0. The Frame between
	/// them runs the reloaded scene's first frame.
	/// </summary>
	[Fact]
	public void PauseMenuRestartsOrLeavesWithTimeRunning () {
		Play (1);
		Manager.Pause ();
		Manager.Restart ();
		Assert.Equal (("Level1", 1f), (Application.loadedLevelName, Time.timeScale));
		Host.Frame ();
		Manager.Pause ();
		Manager.MainMenu ();
		Assert.Equal (("MainMenu", 1f), (Application.loadedLevelName, Time.timeScale));
	}

	/// <summary>
	/// The skip dialog is child 19. No hides it and restores time. Yes logs a video ad, sets
	/// Condition 3 and loads GameOver between 2.9 and 3.1 seconds later.
	/// </summary>
	[Fact]
	public void SkipLevelAsksFreezesAndSkipsAfterAVideoAd () {
		Play (1);
		var manager = Manager;
		manager.SkipLevel ();
		Assert.Equal ((true, 0f), (Game.Child (manager, 19).activeSelf, Time.timeScale));
		manager.SkipLevelNo ();
		Assert.Equal ((false, 1f), (Game.Child (manager, 19).activeSelf, Time.timeScale));
		manager.SkipLevel ();
		Assert.Contains ("video", Game.Log (manager.SkipLevelYes));
		Assert.Equal (3, PlayerPrefs.GetInt ("Condition"));
		Host.Run (2.9f);
		Assert.Equal ("Level1", Application.loadedLevelName);
		Host.Run (0.2f);
		Assert.Equal ("GameOver", Application.loadedLevelName);
	}

	/// <summary>
	/// After 65 seconds of the 120-second level, the label reads 0:54. When the countdown runs out,
	/// the label is disabled, the timeout panel (17, 2) shows and the cond and waqt prefs are
	/// saved. GameOver loads with Condition 4 between 3.2 and 3.5 seconds later.
	/// </summary>
	[Fact]
	public void CountdownShowsTheTimeLeftAndEndsTheLevelAtZero () {
		Play (1);
		var timer = Game.Child (Manager, 0).GetComponent<Text> ();
		Host.Run (65);
		Assert.Equal ("0:54", timer.text);
		Host.Run (54.2f);
		Assert.Equal ((false, true), (timer.enabled, Game.Child (Manager, 17, 2).activeSelf));
		Assert.Equal ((3, 120), (PlayerPrefs.GetInt ("cond"), PlayerPrefs.GetInt ("waqt")));
		Host.Run (3.2f);
		Assert.Equal ("Level1", Application.loadedLevelName);
		Host.Run (0.3f);
		Assert.Equal (("GameOver", 4), (Application.loadedLevelName, PlayerPrefs.GetInt ("Condition")));
	}
}
