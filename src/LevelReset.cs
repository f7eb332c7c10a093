/*
 * Reloads the current scene asynchronously when this UI element is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelReset : MonoBehaviour, IEventSystemHandler, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData data)
    {
        Application.LoadLevelAsync(Application.loadedLevelName);
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
