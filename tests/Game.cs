using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Loads a scene of the example with a clean engine and the given prefs, and runs its first frame.</summary>
static class Game {
	public static void Load (string scene, params (string key, int value)[] prefs) {
		Host.Reset ();
		Scenes.Register ();
		foreach (var (key, value) in prefs) PlayerPrefs.SetInt (key, value);
		Application.LoadLevel (scene);
		Host.Frame ();
	}

	public static T Find<T> () where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T> (); }

	public static GameObject Child (Component c, params int[] path) {
		var t = c.transform;
		foreach (var i in path) t = t.GetChild (i);
		return t.gameObject;
	}

	public static int Played (Component c) { return c.GetComponent<AudioSource> ().played.Count; }

	/// <summary>What the scripts and stand-ins log while the action runs.</summary>
	public static string Log (Action action) {
		var before = Console.Out;
		var log = new StringWriter ();
		Console.SetOut (log);
		try { action (); } finally { Console.SetOut (before); }
		return log.ToString ();
	}
}
