/*
 * Walks a spawned delivery character toward the Civilian-tagged object, playing walk until it
 * touches a pizamanstop collider and then playing handoff. Give plays the receiver's receive
 * animation. Two seconds later it flags idlescript to destroy, advances GameController to the next
 * target, adds a point and removes this character.
 */
using UnityEngine;
using System.Collections;

public class boymovement : MonoBehaviour {

	public Transform target;
		public float speed;
		public Animator anim;
	public GameObject piza;
	int inputIndexLevel;
    // Use this for initialization

    void Awake()
    {
       inputIndexLevel = PlayerPrefs.GetInt("CurrentLevel");

    }
    
	void Start () {
		anim = GetComponent<Animator> ();
		target=GameObject.FindGameObjectWithTag("Civilian").transform;
		// stop is static, so it is cleared here for each new spawn.
		stop = false;
        
	}
	
	// Update is called once per frame
		public static bool stop = false;
	    
	void Update () {

		if (!stop) {
			float step = speed * Time.deltaTime;
			transform.LookAt (target);
			transform.position = Vector3.MoveTowards(transform.position, target.position, step);
            anim.Play ("walk");
		} else {
			anim.Play ("handoff");	
		}
		piza.transform.rotation = Quaternion.identity;
	}
	public void Give()
	{
        target.GetComponent<Animator>().Play("receive");
        StartCoroutine(nexttarget());
	}
	IEnumerator nexttarget()
	{
        yield return new WaitForSeconds(2f);
		idlescript.ins.destroy = true;
		GameController.ins.Nexttarget ();
		GameController.ins.points++;
		Destroy (gameObject);

	}
	void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.tag == "pizamanstop") {
			stop = true;
		}
	}
}
