// The host's part that Unity plays: a builder per scene that the scripts load, each making only the
// objects, children at the indices the scripts read, components and field values that the scene's
// scripts look up. Sprites and sounds are blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene builders stored in Host.scenes under the names that Application.LoadLevel receives;
/// Host.Load empties the scene's object list and then calls the matching builder.
/// </summary>
public static class Scenes {
	/// <summary>
	/// The index of each species sets its animal's x position in Level1: k gives x = 10k − 30, so
	/// "Stag" (0) stands at −30 and "Lion" (6) at 30. Each string is also the name and the tag of
	/// that animal's "Body" child.
	/// </summary>
	public static readonly string[] species = { "Stag", "Fox", "Zebra", "Coco", "Hipo", "Rino", "Lion" };

	/// <summary>
	/// Must run before the first LoadLevel, because Host.Load indexes the dictionary by name and an
	/// unregistered name throws KeyNotFoundException. "Splash" gets only a root with a Loading
	/// component.
	/// </summary>
	public static void Register () {
		Host.scenes ["Splash"] = () => Make ("Splash").AddComponent<Loading> ();
		Host.scenes ["MainMenu"] = MainMenu;
		Host.scenes ["LevelSelection"] = LevelSelection;
		Host.scenes ["Level1"] = Level1;
		Host.scenes ["GameOver"] = GameOver;
	}

	/// <summary>
	/// Every GameObject joins the current scene's object list as it is constructed. An object made
	/// with active false, and every child under it, stays hidden from Find, FindWithTag and
	/// FindObjectOfType until it is switched on.
	/// </summary>
	public static GameObject Make (string name, Transform parent = null, bool active = true, string tag = "Untagged") {
		var go = new GameObject (name) { tag = tag };
		go.transform.parent = parent;
		go.SetActive (active);
		return go;
	}

	/// <summary>
	/// The name is the clip's only content.
	/// </summary>
	static AudioClip Clip (string name) { return new AudioClip { name = name }; }

	/// <summary>
	/// Gives the root an AudioSource, so GetComponent&lt;AudioSource&gt; on that object finds one.
	/// </summary>
	static AudioSource Sound (GameObject go) { return go.AddComponent<AudioSource> (); }

	/// <summary>
	/// Steering is active itself but sits under the inactive Settings, so it is unfindable until
	/// Settings is switched on. Tilt, Buttons, Quit and Loading start hidden.
	/// </summary>
	static void MainMenu () {
		var go = Make ("MainMenu");
		Sound (go);
		var menu = go.AddComponent<MainMenu> ();
		menu.clickButton = Clip ("click");
		menu.sound = new Sprite { name = "sound" };
		menu.mute = new Sprite { name = "mute" };
		menu.sou = Make ("Sound", go.transform);
		menu.sou.AddComponent<Image> ();
		Make ("Play", go.transform);
		var settings = Make ("Settings", go.transform, false);
		menu.steering = Make ("Steering", settings.transform);
		menu.tilt = Make ("Tilt", settings.transform, false);
		menu.button = Make ("Buttons", settings.transform, false);
		menu.quit = Make ("Quit", go.transform, false);
		menu.loading = Make ("Loading", go.transform, false);
	}

	static void LevelSelection () {
		var go = Make ("LevelSelection");
		Sound (go);
		var select = go.AddComponent<LevelSec> ();
		select.clickButton = Clip ("click");
		select.levels = Make ("Levels", go.transform).transform;
		// Ten buttons named "Level 1" to "Level 10". Each starts non-interactable with a hidden
		// "Unlocked" child, while the buttons themselves stay active and findable by name.
		for (int n = 1; n <= 10; n++) {
			var level = Make ("Level " + n, select.levels);
			level.AddComponent<Button> ().interactable = false;
			Make ("Unlocked", level.transform, false);
		}
		select.loading = Make ("Loading", go.transform, false);
	}

	static void GameOver () {
		var go = Make ("GameOver");
		Sound (go);
		var over = go.AddComponent<GameOver> ();
		over.clickButton = Clip ("click");
		over.gameLoseSound = Clip ("lose");
		var panels = Make ("Panels", go.transform).transform;
		var win = Make ("Win", panels, false);
		// The Win panel's children are "Win 0" to "Win 4" at indices 0 to 4 and "Next" at index 5.
		// Under Panels the order is 0 Win, 1 Lose, 2 Skipped, 3 Time Up.
		for (int i = 0; i < 6; i++) Make (i == 5 ? "Next" : "Win " + i, win.transform);
		Make ("Lose", panels, false);
		var skipped = Make ("Skipped", panels, false);
		for (int i = 0; i < 8; i++) Make ("Skipped " + i, skipped.transform).AddComponent<Text> ();
		Make ("Time Up", panels, false);
		over.loading = Make ("Loading", go.transform, false);
		over.rateUs = Make ("Rate Us", go.transform, false);
		over.rateUs.AddComponent<Animation> ();
		over.adCamera = Make ("Ad Camera", go.transform);
	}

	/// <summary>
	/// The play scene. Canvas children: 0 timer, 1 to 3 the badges, 4 sound button, 5 health bar,
	/// 15 a control hidden on level 10, 17 the win, lose and time-up dialogs, 18 pause, 19 skip level,
	/// 20 (childCount - 3) the loading overlay.
	/// </summary>
	static void Level1 () {
		var canvas = Make ("Canvas");
		Sound (canvas);
		var manager = canvas.AddComponent<GameManager> ();
		var panels = new List<Transform> ();
		// Of the 23 children, only indices 17 to 20 start inactive. Index 20 equals childCount −
		// 3, since 23 − 3 = 20, so adding or removing a panel shifts the scripts' indices.
		for (int i = 0; i < 23; i++) panels.Add (Make ("Panel " + i, canvas.transform, i < 17 || i > 20).transform);
		var timer = panels [0].gameObject;
		timer.AddComponent<Text> ();
		timer.AddComponent<time_time> ().total_time = 120;
		var badges = new GameObject [3];
		for (int i = 0; i < 3; i++) {
			badges [i] = panels [i + 1].gameObject;
			// Badges start hidden.
			badges [i].SetActive (false);
			badges [i].AddComponent<Image> ();
			Make ("Count", badges [i].transform).AddComponent<Text> ();
			Make ("Total", badges [i].transform).AddComponent<Text> ();
		}
		manager.topImage = badges [0];
		manager.middleImage = badges [1];
		manager.bottomImage = badges [2];
		manager.sou = panels [4].gameObject;
		manager.sou.AddComponent<Image> ();
		Make ("Health", panels [5]);
		// The dialogs are inactive, and so is their parent, panel 17, so activating a dialog alone
		// leaves it hidden.
		foreach (var dialog in new [] { "Win", "Lose", "Time Up" }) Make (dialog, panels [17], false);
		manager.clikSound = Clip ("click");
		manager.muteImage = new Sprite { name = "mute" };
		manager.soundImage = new Sprite { name = "sound" };
		manager.spritesList = new List<Sprite> ();
		foreach (var badge in new [] { "coco", "fox", "hipo", "lion", "rino", "stag", "zebra" }) manager.spritesList.Add (new Sprite { name = badge });

		// Made after the Canvas with the tag "Player", which is what FindWithTag("Player")
		// returns.
		var player = Make ("Elephant", null, true, "Player");
		Sound (player);
		player.AddComponent<BoxCollider> ();
		var animator = player.AddComponent<Animator> ();
		// With this state name, IsName("Walk") on the animator's state info answers true.
		animator.state = "Walk";
		var elephant = player.AddComponent<ElephantController> ();
		elephant.swing = Clip ("swing");
		elephant.deadSound = Clip ("dead");
		elephant.trunkSound = Clip ("trunk");
		Make ("Look", player.transform).AddComponent<BoxCollider> ().size = new Vector3 (30, 4, 30);
		Make ("Temp", player.transform).AddComponent<BoxCollider> ().size = new Vector3 (6, 4, 6);
		var trunk = Make ("Trunk", player.transform);
		trunk.transform.localPosition = new Vector3 (0, 1, 2);
		trunk.AddComponent<BoxCollider> ();
		trunk.AddComponent<SendMessage> ().parent = player;

		var animals = Make ("Animals").transform;
		var routes = Make ("Routes").transform;
		for (int k = 0; k < species.Length; k++) {
			// Coco alone is tagged "Animal Coco"; the others are tagged "Animal".
			var animal = Make (species [k], animals, true, species [k] == "Coco" ? "Animal Coco" : "Animal");
			animal.transform.localPosition = new Vector3 (10 * k - 30, 0, 20);
			Sound (animal);
			animal.AddComponent<Rigidbody> ();
			animal.AddComponent<BoxCollider> ();
			var anim = animal.AddComponent<Animator> ();
			anim.SetFloat ("Speed Walk", 1);
			anim.SetFloat ("Speed Run", 4);
			Make ("Body", animal.transform, true, species [k]);
			var script = animal.AddComponent<Animal> ();
			script.walkAble = true;
			// Program.cs keeps attacking the stag until this reaches 0 or less.
			script.health = 3;
			script.wayPoints = Make (species [k] + " Route", routes).transform;
			for (int w = 0; w < 3; w++) {
				var point = Make ("Point " + w, script.wayPoints, true, "WayPoints");
				// Worked for Stag (k = 0): the points are (−30, 0, 30), (−25, 0, 35) and (−20, 0,
				// 30).
				point.transform.localPosition = new Vector3 (10 * k - 30 + 5 * w, 0, 30 + 5 * (w % 2));
				point.AddComponent<BoxCollider> ();
			}
		}
	}
}
