/*
 * Controls the player's elephant: FixedUpdate turns the cross-platform stick into an Animator
 * "Run" value and a yaw rotation, and OnAnimatorMove moves the body forward or back at a speed
 * chosen by the current Animator state. Attack only fires the animation trigger; AttackMoment does
 * the damage to whatever tempCurrentAnimal holds. Hit lowers health and rescales a Canvas element
 * to the remaining fraction, and reaching 0 starts a timed chain that shows a dialogue and loads
 * the GameOver scene.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class ElephantController : MonoBehaviour
{
    public GameObject tempCurrentAnimal;
    public AudioClip swing;
	public AudioClip deadSound;
	public AudioClip trunkSound;
	
    private Animator anim;
	private AudioSource aud;
    private Transform can;
    /// <summary>
    /// Last direction pressed; it stays set while the stick is idle, so movement keeps the previous
    /// sign.
    /// </summary>
    private bool flagDirection;
    private bool run;
    private bool dead;
    private float tempHealth;

    public float rotationSpeed = 50.0f;
    public float health = 50;
	
    void Start () 
    {
        anim = GetComponent<Animator>();
		aud = GetComponent<AudioSource>();
        can = GameObject.Find("Canvas").transform;
        // The starting health, kept as the denominator of the bar scale.
        tempHealth = health;
	}

	void FixedUpdate () 
    {
        if (CrossPlatformInputManager.GetAxis("Vertical") > 0.5f)
        {
            // The Run toggle picks 0.55 or 0.11; backward always uses -0.11.
            if (run)
            {
                anim.SetFloat("Run", 0.55f);
            }
            else
            {
                  anim.SetFloat("Run", 0.11f);  
            }
            flagDirection = true;
        }
        else if (CrossPlatformInputManager.GetAxis("Vertical") < -0.5f)
        {
            anim.SetFloat("Run", -0.11f);
            flagDirection = false;
        }
        else
        {
            anim.SetFloat("Run", 0);
        }
        if (CrossPlatformInputManager.GetAxis("Horizontal") > 0.5f)
        {
            // Time.deltaTime here is the fixed step, so at 50 degrees per second and a 0.02 s step
            // the elephant turns 1 degree per call.
            transform.Rotate(Vector3.up * rotationSpeed * Time.deltaTime);
        }
        else if (CrossPlatformInputManager.GetAxis("Horizontal") < -0.5f)
        {
            transform.Rotate(Vector3.up * -rotationSpeed * Time.deltaTime);
        }
	}

	void OnAnimatorMove()
	{
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("ambleTuskAttack"))
        {
            if (flagDirection)
            {
                transform.Translate(
                    Vector3.forward * anim.GetFloat("Speed Amble") * Time.deltaTime, Space.Self);
            }
            else
            {
                transform.Translate(Vector3.back * anim.GetFloat("Speed Amble") * Time.deltaTime, Space.Self);
            }
        }
        else if (anim.GetCurrentAnimatorStateInfo(0).IsName("Amble"))
        {
            if (flagDirection)
            {
                transform.Translate(
                    Vector3.forward * anim.GetFloat("Speed Run") * Time.deltaTime, Space.Self);
            }
            else
            {
                transform.Translate(Vector3.back * anim.GetFloat("Speed Run") * Time.deltaTime, Space.Self);
            }
        }
        else
        {
            if (flagDirection)
            {
                transform.Translate(
                    Vector3.forward * anim.GetFloat("Speed Walk") * Time.deltaTime, Space.Self);
            }
            else
            {
                transform.Translate(Vector3.back * anim.GetFloat("Speed Walk") * Time.deltaTime, Space.Self);
            }
        }
	}

    public void Attack() 
    {
        anim.SetTrigger("Attack");
    }

    public void AttackMoment() 
    {
        aud.PlayOneShot(swing);
        // Nothing is hit when no animal is stored.
        if (tempCurrentAnimal) 
        {
            tempCurrentAnimal.GetComponent<Animal>().Hit();
        }
    }

    public void Run() 
    {
        run = !run;
        if (run)
        {
            aud.PlayOneShot(trunkSound);
        }
    }

    public void Hit() 
    {
        if (health >= 1)
        {
            health--;
            // The x-scale follows health over starting health, e.g. 49/50 = 0.98 after the first
            // hit from 50.
            can.transform.GetChild(5).GetChild(0).localScale = new Vector3 (health/tempHealth, 1f, 1f);
        }
        if (health == 0 && !dead)
        {
            can.transform.GetChild(5).GetChild(0).localScale = new Vector3 (0, 1f, 1f);
            dead = true;
            Dead();
        }
    }

    public void Dead() 
    {
        anim.SetTrigger("Dead");
        aud.PlayOneShot(deadSound);
        // Disabling the controller stops FixedUpdate from reading input after death.
        GetComponent<ElephantController>().enabled = false;
        Invoke("ShowDialouge", 2.0f);
    }

    void ShowDialouge() 
    {
        can.transform.GetChild(17).gameObject.SetActive(true);
        can.transform.GetChild(17).transform.GetChild(1).gameObject.SetActive(true);
        Invoke("LoadLevel", 2.0f);
    }

    void LoadLevel() 
    {
        // Two seconds after the dialogue, Condition 2 is saved to PlayerPrefs, the third-from-last
        // Canvas child is shown and the GameOver scene loads.
        PlayerPrefs.SetInt("Condition", 2);
        can.GetChild(can.childCount-3).gameObject.SetActive(true);
        Application.LoadLevel("GameOver");
    }
}
