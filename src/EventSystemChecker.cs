using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

/// <summary>
/// Makes sure an EventSystem exists so the UI gets input, using the prefab in eventSystem.
/// </summary>
public class EventSystemChecker : MonoBehaviour {

	public GameObject eventSystem;

    IEnumerator Start()
    {
        // Wait for the end of the frame to give any EventSystem in the scene the chance to initialize.
        yield return new WaitForEndOfFrame();

        // If there's no EventSystem in the scene at the end of the frame, instantiate one from the prefab.
        if (!FindObjectOfType<EventSystem>())
            Instantiate(eventSystem);
    }
}
