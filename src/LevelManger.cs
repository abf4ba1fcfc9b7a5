using UnityEngine;

public class LevelManger : MonoBehaviour {

	public static LevelManger ins;

	void Awake () {
		ins = this;
	}

	// Saves the stars won on the current level under "Level" and its number.
	public void LevelCompleted (int stars) {
		PlayerPrefs.SetInt ("Level" + PlayerPrefs.GetInt ("CurrentLevel"), stars);
	}
}
