/*
 * Shows the rate prompt five seconds after the scene starts and freezes time while it is open. The
 * static rate flag limits this to once per run. now opens the store page, and Later just closes
 * the prompt. Both restore time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RateUs : MonoBehaviour {

    public GameObject RateUsWindow;
    public static bool rate;
	void Start () {

        RateUsWindow.SetActive(false);
        StartCoroutine(wait());
	}
    IEnumerator wait()
    {
        yield return new WaitForSeconds(5f);
        if(!rate)
        {
            rate = true;
            RateUsWindow.SetActive(true);
            Time.timeScale = 0;
        }
    }
    public void now()
    {

        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.cargobike");
        RateUsWindow.SetActive(false);
        Time.timeScale = 1;
       
    }
    public   void Later()
    {
        RateUsWindow.SetActive(false);
        Time.timeScale = 1;
    }
}
