using UnityEngine;

public class LoadingScript : MonoBehaviour {

	// Picks the rule GameController.Nexttarget uses for the next spot; it flips at each handoff.
	public static bool isScene3;

	void Awake () {
		// Levels 11 to 20 are only covered by the scene 3 rule.
		int level = PlayerPrefs.GetInt ("CurrentLevel");
		isScene3 = level >= 11 && level <= 20;
	}
}
