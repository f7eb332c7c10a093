using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

public class Drag : MonoBehaviour, IDragHandler
{
    /// <summary>
    /// Shared value read elsewhere; starts at 2 before any drag.
    /// </summary>
    public static float pos = 2;
    public void OnDrag(PointerEventData data)
    {
        pos += data.delta.y;
        // The vertical drag deltas add up, limited to 1.5 to 4.5.
        pos = Mathf.Clamp(pos, 1.5f, 4.5f);
    }
}
