using UnityEngine;

public class Loading : MonoBehaviour {

	/// <summary>
	/// Stops the screen from sleeping before the main menu opens.
	/// </summary>
	public void LoadLevel() {
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.LoadLevel ("MainMenu");

	}
}
