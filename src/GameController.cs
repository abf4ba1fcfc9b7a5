/*
 * Runs one delivery level for the bike. It reads the saved level, enables that level's parking
 * spot and start location, and fills a parking bar while the bike stays inside a parking trigger.
 * A full bar freezes the bike and spawns the delivery character, which later calls Nexttarget to
 * count the delivery and enable the next spot. Enemy contacts drain the damage bar or fail the
 * level through Popwindows. Update raises level-up once the delivered count reaches the target.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

	public int points;
	/// <summary>
	/// Image.fillAmount is clamped to 0..1, and the equality test in OnTriggerStay depends on that
	/// clamp.
	/// </summary>
	public Image bar, damage;
	public bool reverse;
	public bool back;
	
	public int health;
	public GameObject Boy;
	public Transform insPos;
	public static GameController ins;
	public GameObject ParkImage;
	bool levelup;

	public GameObject [] parkings;
	public GameObject[] locations;
	public int ActiveNo;

	public int PizzaDelivered;
	public bool isDelivered;
	public GameObject icon;
	/// <summary>
	/// Deliveries needed to finish the level, worked out in Start from the saved level.
	/// </summary>
	public int levelDelivery;
	public GameObject runner;
	public static bool isParking;
	int inputIndexLevel;
	// Use this for initialization


   void Awake()
    {
       inputIndexLevel = PlayerPrefs.GetInt("CurrentLevel");
    }

	void Start () {

		if (ins == null) {
			ins = this;
		} else {
			return;
		}

       // Levels 21 to 30 reuse the slots of levels 1 to 10, e.g. level 23 uses parkings[2].
       if(inputIndexLevel >=21 && inputIndexLevel <=30)
       {
          inputIndexLevel -=20;
       }

		levelDelivery = PlayerPrefs.GetInt("CurrentLevel");
		// Levels 1-3 and 21-30 need one delivery, and levels 4-20 need two.
		if (levelDelivery > 0 && levelDelivery <= 3) {
			levelDelivery = 1; //delivery 1
		} else if (levelDelivery > 3 && levelDelivery <= 20) {
			levelDelivery = 2; //delivery 2
		}
		else if (levelDelivery > 20 && levelDelivery <= 30) {
			levelDelivery = 1; //delivery 1
		}

		
        parkings[inputIndexLevel - 1].SetActive(true);
		locations[inputIndexLevel-1].SetActive(true);
		transform.position = locations[inputIndexLevel - 1].transform.position;
	}
	
	// Update is called once per frame
	void Update () {

		if (levelup) {
			ParkImage.SetActive (false);
		}
		 

		// The completion check below runs only on frames that began with no icon reference. While
		// an icon exists, Update returns early.
		if (icon == null) {
			icon = GameObject.Find ("Item[Button](Clone)");
		} else {
			return;
		}
			if (levelDelivery == PizzaDelivered && !levelup) {
			   GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
				Popwindows.instance.LevelUp ();
				levelup = true;
			}
		
	}
	void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.tag == "Enemy") {
            health -= 100;
			// Starting full, each Enemy hit removes 0.2, so the fifth hit takes the bar below 0.1
			// and fails the level.
			damage.fillAmount-= 0.2f;
            if (damage.fillAmount < 0.1f)
			{
                Popwindows.instance.LevelFail();
            }
        } else if (col.gameObject.tag == "MajorEnemy") {
			Popwindows.instance.LevelFail ();
		}
	}
	
	void OnTriggerStay(Collider col)
    {
		if (col.gameObject.tag == "Parking") {
			if (bar.fillAmount < 1) {
				ParkImage.SetActive (true);
			} else if (bar.fillAmount > 1) {
				ParkImage.SetActive (false);
			}
			// Grows 0.009 per physics step while the bike is inside, so an empty bar reaches the
			// 1.0 clamp after 112 steps.
			bar.fillAmount += 0.009f;
			if (bar.fillAmount == 1 && !Popwindows.gameEnd) {
				gameObject.GetComponent<BikeControl>().enabled = false;
                runner.SetActive(false);
				col.gameObject.SetActive (false);
				GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
				// No delivery character is spawned once the level has already been completed.
				if (!levelup) {
					Instantiate (Boy, insPos.position, Quaternion.identity);
					print ("Level Up");
				}
				ParkImage.SetActive (false);
			} else if (Popwindows.gameEnd) {
				ParkImage.SetActive (false);
			}
		} 
		else if (col.gameObject.tag == "MajorEnemy") {
			bar.fillAmount = 0;
			isParking = false;
			Popwindows.instance.LevelFail ();
		}
	}

	public void Nexttarget()
	{
		Destroy(parkings[inputIndexLevel - 1]);
        Destroy(icon);
		PizzaDelivered++;
        runner.SetActive(true);
		gameObject.GetComponent<BikeControl>().enabled = true;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		
       
		// Each call flips LoadingScript.isScene3, so the two branches alternate. For example,
		// level 5 outside scene 3 enables parkings[6], and so does level 9.
		if (LoadingScript.isScene3) {
         if(inputIndexLevel > 0 && inputIndexLevel <= 18) 
         {
            print("i am again calling level 1 to 18 from scene 3");
            parkings[inputIndexLevel + 1].SetActive(true);
         }
         else if (inputIndexLevel >= 19 && inputIndexLevel <= 20)
         {
            parkings[inputIndexLevel - 3].SetActive(true);
         }
			LoadingScript.isScene3 = false;   

		} 
		else if (!LoadingScript.isScene3) {
          if(inputIndexLevel > 0 && inputIndexLevel <= 8) 
        {
            print("i am level 1 to 8 of scene 2");
            parkings[inputIndexLevel + 1].SetActive(true);
         }
         else if (inputIndexLevel >= 9 && inputIndexLevel <= 10)
         {
            print("i am level 9 or 10 of scene 2");
            parkings[inputIndexLevel - 3].SetActive(true);
         }
			LoadingScript.isScene3 = true;
		}
		levelup = false;
	}

	public int randno()
	{
        // Draws again on a repeat of ActiveNo. The pick is stored in ActiveNo, and that field is
        // what gets returned.
        int value =  Random.Range(0, parkings.Length);
		if(value == ActiveNo)
        {
			randno();
        }
        else
        {
        ActiveNo = value;
        }
		print(ActiveNo);
        return ActiveNo;
	}
}
