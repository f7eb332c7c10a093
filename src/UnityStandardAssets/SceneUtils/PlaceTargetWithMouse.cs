/*
 * On each left click, casts a ray from the main camera through the cursor, moves this object to
 * the hit point, and passes its transform to setTargetOn's SetTarget.
 */
using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        public GameObject setTargetOn;
        public float surfaceOffset = 1.5f; // kinda like it's almost a height..
    
        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
                RaycastHit hit;
                if (!Physics.Raycast(ray, out hit))
                    return;

                // A floor hit at the origin with an upward normal places it at (0, 1.5, 0).
                transform.position = hit.point + hit.normal * surfaceOffset;

                if (setTargetOn != null) {
                    setTargetOn.SendMessage("SetTarget", transform);
                }
            }
        }
    }
}
