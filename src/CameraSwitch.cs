/*
 * Keeps one object in objects active at a time and shows that object's name in text, with
 * NextCamera stepping through the array in order.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraSwitch : MonoBehaviour
{
	public GameObject[] objects;
	public Text text;
    private int m_CurrentActiveObject;                                // An index of the currently active object.


	private void OnEnable()
	{
        // Only updates the label; which objects are active is left as it is.
        text.text = objects[m_CurrentActiveObject].name;
	}

	public void NextCamera()
    {
        // Wraps to the start, so with three objects index 2 moves to 0.
        int nextActiveObject = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;

		for (int i = 0; i < objects.Length; i++)
		{
            objects[i].SetActive(i == nextActiveObject);
		}

        m_CurrentActiveObject = nextActiveObject;
        text.text=objects[m_CurrentActiveObject].name;
    }
}
