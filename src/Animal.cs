/*
 * Drives one wild animal: it patrols a loop of waypoint triggers, chases the player inside a
 * trigger named "Look", attacks at random intervals inside one named "Temp", and dies after enough
 * hits. OnAnimatorMove moves the body along its local forward axis at an Animator speed picked by
 * "Walk Run", so the other methods steer only by turning the transform and setting that parameter.
 * Repeating behaviour runs through self-rescheduling Invoke chains that CancelInvoke stops.
 */
using System;
using UnityEngine;

public class Animal : MonoBehaviour
{
    public Transform wayPoints;
    public bool walkAble;
    public bool follow;
    public float health;
    /// <summary>
    /// Per-species death counts, shared by all instances and picked by the first child's tag in
    /// DeadMoment.
    /// </summary>
    public static int stag;
    public static int fox;
    public static int zebra;
    public static int coco;
    public static int hipo;
    public static int rino;
    public static int lion;

    private Animator anim;
    private AudioSource aud; 
    private Transform player;
    private GameManager gameManager;
    private AudioClip roar;
    private int wayPointIndex;
    private bool dead;

	// Use this for initialization
	void Start ()
    {
        anim = GetComponent<Animator>();
        aud = GetComponent<AudioSource>();
        player = GameObject.FindWithTag("Player").transform;
        gameManager = GameObject.Find("Canvas").GetComponent<GameManager>();
        if (transform.GetChild(0).tag== "Lion")
        {
            roar = Resources.Load("loin sound effect") as AudioClip; 
        }
        if (walkAble) 
        {
            anim.SetFloat("Walk Run", 0.2f);
            // wayPointIndex starts at 0, so a walking animal first heads to the first waypoint.
            transform.LookAt(wayPoints.GetChild(wayPointIndex));
        }
	}
	
    void OnAnimatorMove() 
    {
        // Values above 0.5 use the run speed: FollowElephant sets 5 for most animals, while patrol
        // and "Animal Coco" use 0.2 and so walk.
        if (anim.GetFloat("Walk Run") > 0.5f)
        {
            transform.Translate(Vector3.forward * anim.GetFloat("Speed Run") * Time.deltaTime,Space.Self);
        }
        else
        {
            transform.Translate(Vector3.forward * anim.GetFloat("Speed Walk") * Time.deltaTime,Space.Self);
        }
    }

    void OnTriggerEnter(Collider col) 
    {
        // The reached waypoint is hidden so it cannot fire again; with 3 waypoints the index goes
        // 0, 1, 2, and at 2 the first reappears at once, the rest after 2 s, and the index returns
        // to 0.
        if (!follow && col.gameObject.tag == "WayPoints") 
        {
            col.gameObject.SetActive(false);
            if (wayPointIndex < wayPoints.childCount-1) wayPointIndex++;
            else 
            {
                wayPoints.GetChild(0).gameObject.SetActive(true);
                Invoke("ActiveAllWayPoints",2.0f);
                wayPointIndex = 0;
            }
            transform.LookAt(wayPoints.GetChild(wayPointIndex));
        }
        if (col.gameObject.name == "Look") 
        {
            FollowElephant();
            if (transform.GetChild(0).tag== "Lion")
            {
                aud.PlayOneShot(roar);
            }
        }
        if (col.gameObject.name == "Temp") 
        {
            RandomAttack();
        }
    }

    void OnTriggerExit(Collider col) 
    {
        if (col.gameObject.name == "Look") 
        {
            CancelInvoke("FollowElephant");
            UnFollowElephant();
        }
        if (col.gameObject.name == "Temp") 
        {
            CancelInvoke("RandomAttack");
            // An attack stopped the chase; "Temp" lies inside "Look", so the player is still in sight.
            FollowElephant();
        }
    }

    void ActiveAllWayPoints() 
    {
        // GetComponentInChildren<Transform> returns wayPoints' own transform, and enumerating a
        // Transform yields its direct children, so every waypoint is reactivated.
        foreach (Transform t in wayPoints.GetComponentInChildren<Transform>())
        {
            t.gameObject.SetActive(true);
        }
    }

    public void FollowElephant() 
    {
        follow = true;
        transform.LookAt(player);
        if (gameObject.tag == "Animal Coco")
        {
            anim.SetFloat("Walk Run", 0.2f);
        }
        else
        {
            anim.SetFloat("Walk Run", 5f);
        }
        // Reschedules itself every 0.2 s to keep turning toward the moving player until
        // UnFollowElephant or a "Look" exit cancels it.
        Invoke("FollowElephant", 0.2f);
    }

    public void UnFollowElephant() 
    {
        anim.SetFloat("Walk Run", 0f);
        CancelInvoke("FollowElephant");
        follow = false;
    }

    public void Hit() 
    {
        // Health drops by one per hit and never below zero; death fires only when it lands on
        // exactly 0, so health 3 plays Hit at 2 and 1 and dies on the third hit.
        if (health >= 1)
        {
            health--;
        }
        if (health == 0 && !dead)
        {
            dead = true;
            anim.SetTrigger("Dead");
            DeadMoment();
        }
        else if (!dead)
        {
            anim.SetTrigger("Hit");
        }
    }

    public void Attack() 
    {
        transform.LookAt(player);
        player.GetComponent<ElephantController>().Hit();
        // Stopping the chase sets "Walk Run" to 0, so the animal stands still while attacking.
        UnFollowElephant();
        CancelInvoke("FollowElephant");
        anim.SetTrigger("Attack");
    }

    void RandomAttack() 
    {
        // The next attack is scheduled before this one, 2 to 4 s apart, and repeats until the
        // animal leaves "Temp" or dies.
        Invoke("RandomAttack", UnityEngine.Random.Range(2.0f, 4.0f));
        Attack();
    }

    void DeadMoment() 
    {
        if (gameObject.transform.GetChild(0).tag== "Lion"){
            lion++;
        } else if (gameObject.transform.GetChild(0).tag== "Coco"){
            coco++;
        } else if (gameObject.transform.GetChild(0).tag== "Stag"){
            stag++;
        } else if (gameObject.transform.GetChild(0).tag== "Rino"){
            rino++;
        } else if (gameObject.transform.GetChild(0).tag== "Hipo"){
            hipo++;
        } else if (gameObject.transform.GetChild(0).tag== "Fox"){
            fox++;
        } else if (gameObject.transform.GetChild(0).tag== "Zebra"){
            zebra++;
        }
        // The species counter is updated before GameManager is told which tag died.
        gameManager.WinningCondiotion(transform.GetChild(0).tag);
        CancelInvoke("RandomAttack");
        UnFollowElephant();
        // With the collider disabled no more triggers fire; gravity stays off for 5 s, then turns
        // on, and the object is deactivated 3 s later.
        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<BoxCollider>().enabled = false;
        GetComponent<Animal>().enabled = false;
        Invoke("UseGravity",5f);
    }
    void UseGravity() 
    {
        GetComponent<Rigidbody>().useGravity = true;
        Invoke("Inactive",3f);
    }
    void Inactive()
    {
        gameObject.SetActive(false);
    }
}
