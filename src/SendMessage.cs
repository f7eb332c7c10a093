using UnityEngine;

public class SendMessage : MonoBehaviour {

	public GameObject parent;
	// Use this for initialization
	void Start () {
	}

	void OnTriggerEnter(Collider col)
	{
		// Only colliders whose parent is named "Animals" count.
		if (col.gameObject.transform.parent != null && col.gameObject.transform.parent.name == "Animals") {
			parent.GetComponent<ElephantController>().tempCurrentAnimal = col.gameObject;
		}

	}

	void OnTriggerExit(Collider col)
	{
		if (col.gameObject.transform.parent != null && col.gameObject.transform.parent.name == "Animals") {
			parent.GetComponent<ElephantController>().tempCurrentAnimal = null;
		}

	}
}
