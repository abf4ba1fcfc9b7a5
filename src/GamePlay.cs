using UnityEngine;

public class GamePlay : MonoBehaviour {
	BikeCamera camera;
	
	public Transform[] bikes;
	public int inputIndexLevel;
    void Awake() {
		inputIndexLevel = PlayerPrefs.GetInt("CurrentLevel");
		
	}

	// Use this for initialization
	void Start () {
	
	
		camera = (BikeCamera)FindObjectOfType(typeof(BikeCamera));
	}
	
	// Update is called once per frame
	void Update () {
		// Reassigned every frame, so a new inAppPurchase.next takes effect at once. It must index
		// bikes.
		camera.target = bikes [inAppPurchase.next];
	}
}
