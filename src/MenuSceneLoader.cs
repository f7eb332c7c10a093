using UnityEngine;

public class MenuSceneLoader : MonoBehaviour
{
    public GameObject menuUI;                // A UI prefab that should be instantiated at the start of the scene.


    private GameObject m_Go;                                // The currently instantiated UI.


    /// <summary>
    /// m_Go starts null on each instance, so each loader creates exactly one copy of menuUI.
    /// </summary>
    private void Awake()
    {
        // If the menu UI has not been instantiated yet...
        if (m_Go == null)
        {
            // Instantiate it.
            m_Go = Instantiate(menuUI);
        }
    }
}
