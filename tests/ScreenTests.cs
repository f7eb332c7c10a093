using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class ScreenTests {
	[Fact]
	public void SplashKeepsTheScreenAwakeAndLoadsTheMainMenu () {
		Host.Reset ();
		Host.scenes ["MainMenu"] = () => { };
		new GameObject ("Splash").AddComponent<Loading> ().LoadLevel ();
		Assert.Equal (SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}
}
