// The start: plays the game from its first scene as the player would, with frames in between.
using UnityEngine;
using UnityEngine.UI;

Scenes.Register ();
Application.LoadLevel ("Splash");
Host.Frame ();
Object.FindObjectOfType<Loading> ().LoadLevel ();
Host.Frame ();
Object.FindObjectOfType<MainMenu> ().Play ();
Host.Frame ();
GameObject.Find ("Level 1").GetComponent<Button> ().onClick.Invoke ();
Host.Run (2.5f);

// Level 1 asks for one stag: walk toward it, let it come into sight and reach, and attack it.
var elephant = GameObject.FindWithTag ("Player");
var controller = elephant.GetComponent<ElephantController> ();
var stag = GameObject.Find ("Stag");
// The walk animation's curve drives its speed parameter while the stick is held.
var animator = elephant.GetComponent<Animator> ();
Input.axes ["Vertical"] = 1;
animator.SetFloat ("Speed Walk", 1);
Host.Run (1);
Input.axes ["Vertical"] = 0;
animator.SetFloat ("Speed Walk", 0);
Debug.Log ("Elephant walked to " + elephant.transform.position);
Host.Touch (stag, elephant.transform.GetChild (0).gameObject);
Host.Touch (stag, elephant.transform.GetChild (1).gameObject);
Host.Touch (stag, elephant.transform.GetChild (2).gameObject);
while (stag.GetComponent<Animal> ().health > 0) {
	controller.Attack ();
	controller.AttackMoment ();
	Debug.Log ("Trunk hits the stag; its health is " + stag.GetComponent<Animal> ().health + ", the elephant's " + controller.health);
	Host.Run (1);
}
Host.Run (5);
Debug.Log ("Game over, win panel shown: " + GameObject.Find ("Panels").transform.GetChild (0).gameObject.activeSelf);
