// Small working replacements for the two Unity Standard Assets classes that src/ calls:
// CrossPlatformInputManager, which reads the stand-in engine's input axes, and PauseMenu.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput {
	public static class CrossPlatformInputManager {
		/// <summary>The input axis of that name, as the host set it.</summary>
		public static float GetAxis (string name) { return Input.GetAxis (name); }
	}
}

public class PauseMenu : MonoBehaviour {
	/// <summary>Lifts the pause: time runs again.</summary>
	public void MenuOff () { Time.timeScale = 1f; }
}
