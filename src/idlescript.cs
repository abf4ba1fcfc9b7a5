using UnityEngine;

public class idlescript : MonoBehaviour {

	// The customer of the spot opened last, which the courier's handoff clears.
	public static idlescript ins;
	public bool destroy;

	void Awake () {
		ins = this;
	}

	void Update () {
		if (destroy) {
			Destroy (gameObject);
		}
	}
}
