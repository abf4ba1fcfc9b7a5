/*
 * Runs the in-level HUD and result popups. Awake keeps only the saved player bike active. Start
 * loads the level's countdown and freezes time until OkCanvas is pressed. Update mirrors the saved
 * score into every score label and counts the timer down, failing the level at zero. LevelFail and
 * LevelUp disable the bikes, freeze the selected one and show their panel after one second, and
 * LevelUp adds a time-based bonus to the saved score. The remaining handlers pause, resume,
 * restart or leave the level.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Popwindows : MonoBehaviour
{
    public static Popwindows instance;
    public GameObject okCanvas, success, fail, pause;
    bool completed;
    public Image Health;
    public Text Cash;
	[HideInInspector]
    public bool failLevel, level_up, level_Start, Crash;
    public static bool gameEnd;
    public Text failScore, PauseScore, totalScore, levelScore;
    /// <summary>
    /// Countdown length in seconds for each level, indexed by inputIndexLevel.
    /// </summary>
    float[] timeForEachLevel;
    public Text timer;
    public Button pausebtn;
    public int ActiveNo; 

    public float myTimer = 250;
    public GameObject[] players;


    public bool SuccesTrig;
	int inputIndexLevel;
    public AudioClip Sound_Win, Sound_Fail;
    void Awake()
    {
        // Only the player whose object name matches the saved PlayerCar string stays active.
        foreach (var item in players)
        {
            if (item.name == PlayerPrefs.GetString("PlayerCar"))
            {
                item.SetActive(true);
            }
            else
            {
                item.SetActive(false);
            }
        }
        // Zero-based index into timeForEachLevel, e.g. level 1 gives 32 seconds.
        inputIndexLevel = PlayerPrefs.GetInt("CurrentLevel") - 1;
    }

    // Use this for initialization
    void Start()
    {
    allAds.chartboostAdsInter();
     timeForEachLevel = new float[]{32,72,72,150,114,160,116,118,122,180,126,128,130,190,134,136,200,136,134,132,202,148,142,201,146,140,210,145,170,220};
      gameEnd = false;
     myTimer = timeForEachLevel[inputIndexLevel];  
        // deltaTime stays 0 while time is frozen, so the countdown does not move until OkCanvas
        // sets the scale back to 1.
        Time.timeScale = 0;
        if (instance == null) {
            instance = this;
        } else {
            return;
        }
       
        success.SetActive(false);
        pause.SetActive(false);
        fail.SetActive(false);
        // fillAmount is clamped to 0..1, so this fills the health bar completely.
        Health.fillAmount = 250;
    }

    // Update is called once per frame
    void Update()
    {
        failScore.text = PlayerPrefs.GetInt("PlayerScore").ToString();
        totalScore.text = PlayerPrefs.GetInt("PlayerScore").ToString();
        PauseScore.text = PlayerPrefs.GetInt("PlayerScore").ToString();
        Cash.text = PlayerPrefs.GetInt("PlayerScore").ToString();

        if (!gameEnd)
        {
            // Once myTimer runs out, the level fails and gameEnd stops further counting.
            if (myTimer > 0)
            {
                myTimer -= Time.deltaTime;
                 timer.text = Mathf.FloorToInt(myTimer).ToString ();

            }
            else if (myTimer <= 1)
            {
                myTimer = 0;
                LevelFail();
                timer.text = "0";
                gameEnd = true;

            }
        }
    }
    public void LevelFail()
    {
        pausebtn.interactable = false; 
        // Entries 0 to 2 lose control whichever bike is selected. The selected one,
        // players[inAppPurchase.next], is also frozen in place.
        players[0].GetComponent<BikeControl>().enabled = false;
        players[1].GetComponent<BikeControl>().enabled = false;
        players[2].GetComponent<BikeControl>().enabled = false;
        StartCoroutine(waitForLevelFail());
        gameEnd = true;
        players[inAppPurchase.next].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
    }
    IEnumerator waitForLevelFail()
    {
        players[inAppPurchase.next].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        yield return new WaitForSeconds(1f);
        AudioSource.PlayClipAtPoint(Sound_Fail, Camera.main.transform.position);
        fail.SetActive(true);

    }

    public void LevelUp()
    {
        pausebtn.interactable = false;
        int temp = PlayerPrefs.GetInt ("PlayerScore");
        players[0].GetComponent<BikeControl>().enabled = false;
        players[1].GetComponent<BikeControl>().enabled = false;
        players[2].GetComponent<BikeControl>().enabled = false;
        // SuccesTrig stops a repeated call from adding the bonus twice. The bonus follows the time
        // left, e.g. 45 s left gives 4000 and 12 s gives 1000.
        if (!SuccesTrig)
        {
            int score;
            if (myTimer>= 50)
            {
                 score = 5000;
                
            }
            else if (myTimer >= 40)
            {
                 score = 4000;
               
            }
            else if (myTimer >= 30)
            {
                 score = 3000;
               
            }

            else if (myTimer >= 20)
            {
                 score = 2000;
              
            }
            else
            {
                 score = 1000;
                
            }
            SuccesTrig = true;
            temp = temp + score;
            levelScore.text = score.ToString();
        }

        PlayerPrefs.SetInt("PlayerScore", temp);
        

        StartCoroutine(waitForLevelUp());
        gameEnd = true;

    }
    public void OkCanvas()
    {
        Time.timeScale = 1;
        okCanvas.SetActive(false);
    }

    IEnumerator waitForLevelUp()
    {
        players[inAppPurchase.next].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        yield return new WaitForSeconds(1f);
        AudioSource.PlayClipAtPoint(Sound_Win, Camera.main.transform.position);
        success.SetActive(true);


    }

    public void menu()
    {
        Application.LoadLevel("MainMenu");
    }

    public void next()
    {
        allAds.adMobIntWithUnity ();
       
        Time.timeScale = 1;
        // Reports completion to LevelManger with the value 3, then returns to level selection.
        LevelManger.ins.LevelCompleted(3);
       Application.LoadLevel("LevelSelection");

    }
    public void Pause()
    {
        pausebtn.interactable = false;
       // The pause panel and the time freeze both come one second after the press, and the button
       // stays disabled meanwhile.
       StartCoroutine(PausewaitAnimation());
    }
    IEnumerator PausewaitAnimation()
    {
        yield return new WaitForSeconds(1f);
         pause.SetActive(true);
        Time.timeScale = 0;
    }
    public void back()
    {
            success.SetActive(false);
        Time.timeScale = 1;
        pausebtn.interactable = true;
       Application.LoadLevel("MainMenu");
    }
    public void restart()
    {
        allAds.adMobIntWithUnity ();
        Time.timeScale = 1;
        // Reloading the current scene runs Awake and Start again, which resets the timer and
        // panels.
        Application.LoadLevel(Application.loadedLevel);
        pausebtn.interactable = true;
    }

    public void Rate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.cargobike");
    }
    public void resume()
    {
        pause.SetActive(false);
        pausebtn.interactable = true;
        Time.timeScale = 1;
    }
}
