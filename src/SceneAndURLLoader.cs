using UnityEngine;

public class SceneAndURLLoader : MonoBehaviour
{
    private PauseMenu m_PauseMenu;                  // An instance of the PauseMenu class in the first person controller, chiefly to enable and disable that component when the game should pause and unpause.


    private void Awake()
    {
        // Find an instance of the PauseMenu class in the character.
        m_PauseMenu = GetComponentInChildren<PauseMenu>();
    }

    /// <summary>
    /// Needs a PauseMenu among this object's children, otherwise m_PauseMenu is null and MenuOff
    /// throws.
    /// </summary>
    public void SceneLoad(string sceneName)
    {
        m_PauseMenu.MenuOff();
        Application.LoadLevel(sceneName);
    }


    public void LoadURL(string url)
    {
		Application.OpenURL(url);

    }
}
