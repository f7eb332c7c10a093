// A plain stand-in for the ad plug-in's AdMediator: it shows no ad and only logs that one would show.
using UnityEngine;

public static class AdMediator {
	public static void showInterstitial () { Debug.Log ("[ad stand-in] an interstitial ad would show"); }
	public static void showVideo () { Debug.Log ("[ad stand-in] a video ad would show"); }
}
