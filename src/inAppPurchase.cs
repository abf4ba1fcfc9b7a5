using UnityEngine;

public class inAppPurchase : MonoBehaviour {

	// The chosen bike's index in GamePlay.bikes and Popwindows.players.
	public static int next;
}
