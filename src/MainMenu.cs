/*
 * Drives the main menu. Awake hides the settings, exit and rate panels, locks landscape and
 * restarts time, and Start shows the saved score. Button handlers switch the visible panel, save
 * the steering choice, toggle global volume, open store pages or quit. play shows an interstitial
 * ad and loads the InApp scene two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MainMenu : MonoBehaviour
{
    public static MainMenu instance;
    
    public GameObject MainPanel, Settings, Rate, Exit;
    public Button volumeBtn;
    public static  bool purchase;
    public Text Score;
    // Use this for initialization
    void Awake()
    {
        Settings.SetActive(false);
        Exit.SetActive(false);
        Rate.SetActive(false);
        Rate.SetActive(false);
        // The panels are hidden before the singleton check, so a second instance still hides its
        // own panels before returning.
        if (instance == null) {
            instance = this;
        } else {
            return;
        }
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        // Popwindows can leave Time.timeScale at 0, since its menu() loads this scene without
        // resetting it.
        Time.timeScale = 1;
    }

    void Start() {
        Score.text = PlayerPrefs.GetInt("PlayerScore").ToString();
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(5f);
        if (!purchase)
        {
            purchase = true;
        }
    }
    public void Purchasedclose() {
    }
    // Update is called once per frame
    void Update()
    {
        // Escape goes through exit(), which shows the rate panel first. later() then moves on to
        // the exit prompt.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            exit();
        }

    }
    public void play()
    {
        allAds.adMobInt();
        StartCoroutine(playTheGame());
    }
    IEnumerator playTheGame()
    {
        // WaitForSeconds uses scaled time, which Awake set to 1.
        yield return new WaitForSeconds(2);
        Application.LoadLevel("InApp");
    }
    public void rateUrl()
    {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.cargobike");
    }
    public void RateWin()
    {
        Settings.SetActive(false);
        Exit.SetActive(false);
        Rate.SetActive(true);
    }
    public void settings()
    {
        Exit.SetActive(false);
        Rate.SetActive(false);
        Settings.SetActive(true);
    }
    public void moregames()
    {

        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }
    public void exit()
    {
        Exit.SetActive(false);
        Rate.SetActive(true);
        Settings.SetActive(false);
    }
    public void yespressed()
    {
        Application.Quit();
    }
    public void Nopressed()
    {
        MainPanel.SetActive(true);
        Exit.SetActive(false);
    }
    public void Now()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.cargobike");
        MainPanel.SetActive(true);
        Rate.SetActive(false);
        Exit.SetActive(false);
    }
    public void later()
    {
        Rate.SetActive(false);
        Exit.SetActive(true);
    }
    public void Ok()
    {
        Settings.SetActive(false);
    }

    public void triggerAudio()
    {
        // Any volume above zero counts as on, so a partial volume gets muted. The button sprites
        // are loaded from Resources as off and on.
        if (AudioListener.volume > 0)
        {
            AudioListener.volume = 0;
            volumeBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("off");          
        }
        else
        {
            AudioListener.volume = 1;
            volumeBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("on");
        }
    }

    public void optTilt()
    {
        // Stores the choice under optSteering and returns to the main panel. The three opt methods
        // differ only in the stored string.
        PlayerPrefs.SetString("optSteering", "Tilt");
        MainPanel.SetActive(true);
        Settings.SetActive(false);
    }

    public void optTouch()
    {
        PlayerPrefs.SetString("optSteering", "Touch");
        MainPanel.SetActive(true);
        Settings.SetActive(false);
    }

    public void optSteer()
    {
        PlayerPrefs.SetString("optSteering", "Steer");
        MainPanel.SetActive(true);
        Settings.SetActive(false);
    }

}
