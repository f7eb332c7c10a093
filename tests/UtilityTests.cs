/*
 * Each test builds a small hierarchy with Scenes.Make, adds one utility component and checks its
 * effect over host frames. The constructor resets the host, and xUnit creates a new instance for
 * every test, so each test starts from an empty engine.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.SceneUtils;
using Xunit;

public class UtilityTests {
	public UtilityTests () { Host.Reset (); }

	static GameObject Make (string name, Transform parent = null, string tag = "Untagged") { return Scenes.Make (name, parent, true, tag); }

	/// <summary>
	/// The player has four plain children, so Radar is child 4 and holds Map and Replica. With the
	/// replica 70 units from the origin, the blip's alpha is 0.5. At 40 units the alpha is exactly
	/// 1. The blip takes a pitch of 90 and the player's yaw of 30.
	/// </summary>
	[Fact]
	public void RadarBlipFadesWithDistanceSnapsToOpaqueAndTurnsWithThePlayer () {
		var player = Make ("Player", null, "Player");
		for (int i = 0; i < 4; i++) Make ("Child " + i, player.transform);
		var replica = Make ("Replica", Make ("Map", Make ("Radar", player.transform).transform).transform);
		Make ("Map Parent", null, "Map Parent");
		var blip = Make ("Blip");
		var sprite = blip.AddComponent<SpriteRenderer> ();
		blip.AddComponent<RadarSystem> ();
		player.transform.Rotate (new Vector3 (0, 30, 0));
		replica.transform.position = new Vector3 (0, 0, 70);
		Host.Frame ();
		Assert.Equal (0.5f, sprite.color.a, 3);
		Assert.Equal (90, blip.transform.eulerAngles.x, 1);
		Assert.Equal (30, blip.transform.eulerAngles.y, 1);
		replica.transform.position = new Vector3 (0, 0, 40);
		Host.Frame ();
		Assert.Equal (1, sprite.color.a);
	}

	/// <summary>
	/// The first frame labels the first object. Calls go to 1, then 2, then wrap to 0, with only
	/// the current object active each time.
	/// </summary>
	[Fact]
	public void CameraSwitchShowsOneCameraAtATimeAndWraps () {
		var go = Make ("Switch");
		var switcher = go.AddComponent<CameraSwitch> ();
		switcher.text = Make ("Label").AddComponent<Text> ();
		switcher.objects = new [] { Make ("Front"), Make ("Side"), Make ("Top") };
		Host.Frame ();
		Assert.Equal ("Front", switcher.text.text);
		foreach (var expected in new [] { 1, 2, 0 }) {
			switcher.NextCamera ();
			for (int i = 0; i < 3; i++) Assert.Equal (i == expected, switcher.objects [i].activeSelf);
			Assert.Equal (switcher.objects [expected].name, switcher.text.text);
		}
	}

	/// <summary>
	/// Only the delta's y counts, and x = 7 is ignored. The position stays within 1.5 to 4.5: 2
	/// goes to 2.5 and then 3, adding 10 stops at 4.5, and subtracting 5 stops at 1.5. Smoothing
	/// zeroes x, keeps z and moves y halfway from 4.5 to 3 in a half-second frame. After 20 seconds
	/// y settles on Drag.pos, 1.5.
	/// </summary>
	[Fact]
	public void DragAddsUpTheClampedVerticalDeltasAndSmoothingEasesTowardIt () {
		var drag = Make ("Drag").AddComponent<Drag> ();
		Drag.pos = 2;
		foreach (var (delta, pos) in new [] { (0.5f, 2.5f), (0.5f, 3f), (10f, 4.5f), (-5f, 1.5f) }) {
			drag.OnDrag (new PointerEventData (null) { delta = new Vector2 (7, delta) });
			Assert.Equal (pos, Drag.pos);
		}
		var camera = Make ("Camera");
		camera.AddComponent<Smoothing> ();
		camera.transform.localPosition = new Vector3 (5, 4.5f, -2);
		Host.Frame (0.5f);
		Assert.Equal ((0f, 3f, -2f), (camera.transform.localPosition.x, camera.transform.localPosition.y, camera.transform.localPosition.z));
		Host.Run (20);
		Assert.Equal (1.5f, camera.transform.localPosition.y, 3);
	}

	/// <summary>
	/// The build counter reaches 2, which proves the click rebuilt the scene rather than just
	/// keeping it.
	/// </summary>
	[Fact]
	public void LevelResetReloadsTheCurrentSceneOnAClick () {
		int builds = 0;
		Host.scenes ["Arena"] = () => { builds++; Make ("Reset").AddComponent<LevelReset> (); };
		Application.LoadLevel ("Arena");
		Host.Frame ();
		Object.FindObjectOfType<LevelReset> ().OnPointerClick (new PointerEventData (null));
		Assert.Equal (("Arena", 2), (Application.loadedLevelName, builds));
	}

	/// <summary>
	/// With no EventSystem present, the prefab is cloned. After a reset, a scene that has its own
	/// EventSystem gets no clone.
	/// </summary>
	[Fact]
	public void EventSystemCheckerAddsThePrefabOnlyWhenTheSceneHasNone () {
		var prefab = Host.Prefab (Make ("EventSystem"));
		prefab.AddComponent<EventSystem> ();
		Make ("Checker").AddComponent<EventSystemChecker> ().eventSystem = prefab;
		Host.Frame ();
		Assert.Equal ("EventSystem(Clone)", Object.FindObjectOfType<EventSystem> ().name);
		Host.Reset ();
		Make ("Checker").AddComponent<EventSystemChecker> ().eventSystem = prefab;
		Make ("Own").AddComponent<EventSystem> ();
		Host.Run (0.1f, 0.02f);
		Assert.Null (GameObject.Find ("EventSystem(Clone)"));
	}

	/// <summary>
	/// After the first clone is renamed, further frames must create no new one.
	/// </summary>
	[Fact]
	public void MenuSceneLoaderInstantiatesItsMenuOnce () {
		var loader = Make ("Loader").AddComponent<MenuSceneLoader> ();
		loader.menuUI = Host.Prefab (Make ("Menu"));
		Host.Run (0.1f, 0.02f);
		Assert.NotNull (GameObject.Find ("Menu(Clone)"));
		GameObject.Find ("Menu(Clone)").name = "Shown";
		Host.Run (0.1f, 0.02f);
		Assert.Null (GameObject.Find ("Menu(Clone)"));
	}

	/// <summary>
	/// LoadURL records the address unchanged. SceneLoad restores a time scale of 0 to 1 and loads
	/// the given scene, which is registered as an empty builder.
	/// </summary>
	[Fact]
	public void SceneLoaderLiftsThePauseAndLoadsOrOpensTheUrl () {
		Host.scenes ["Menu"] = () => { };
		var loader = Make ("Loader").AddComponent<SceneAndURLLoader> ();
		Make ("Pause", loader.transform).AddComponent<PauseMenu> ();
		Host.Frame ();
		loader.LoadURL ("https://example.com/");
		Assert.Equal ("https://example.com/", Assert.Single (Application.openedURLs));
		Time.timeScale = 0;
		loader.SceneLoad ("Menu");
		Assert.Equal (("Menu", 1f), (Application.loadedLevelName, Time.timeScale));
	}

	/// <summary>
	/// Records the transform passed to SetTarget.
	/// </summary>
	class Receiver : MonoBehaviour {
		public Transform target;
		void SetTarget (Transform t) { target = t; }
	}

	/// <summary>
	/// The camera looks straight down at the ground box through the screen's centre. A frame
	/// without a click sets no target. A click moves the target to (0, -3, 0) and hands its
	/// transform to the receiver. With the collider disabled, a click misses and the target stays
	/// where it was.
	/// </summary>
	[Fact]
	public void PlaceTargetMovesToTheMouseRayHitAndAMissLeavesIt () {
		var camera = Make ("Camera", null, "MainCamera");
		camera.AddComponent<Camera> ();
		camera.transform.eulerAngles = new Vector3 (90, 0, 0);
		var ground = Make ("Ground");
		ground.transform.position = new Vector3 (0, -5, 0);
		ground.AddComponent<BoxCollider> ().size = new Vector3 (20, 1, 20);
		var place = Make ("Target").AddComponent<PlaceTargetWithMouse> ();
		var receiver = Make ("Agent").AddComponent<Receiver> ();
		place.setTargetOn = receiver.gameObject;
		Input.mousePosition = new Vector3 (Screen.width / 2f, Screen.height / 2f, 0);
		Host.Frame ();
		Assert.Null (receiver.target);
		Input.pressed.Add (KeyCode.Mouse0);
		Host.Frame ();
		Assert.Equal ((0f, -3f, 0f), (place.transform.position.x, place.transform.position.y, place.transform.position.z));
		Assert.Same (place.transform, receiver.target);
		ground.GetComponent<BoxCollider> ().enabled = false;
		Input.pressed.Add (KeyCode.Mouse0);
		Host.Frame ();
		Assert.Equal (-3f, place.transform.position.y);
	}
}
