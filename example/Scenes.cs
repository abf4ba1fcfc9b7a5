// The game's scenes as a Unity scene file would hold them, built in code for the stand-in host.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	// The player's choices that the "InApp" stand-in saves.
	public static int level = 1, bike;
	static bool registered;

	// Registers the scenes by name in build order.
	public static void Register ()
	{
		if (registered) return;
		registered = true;
		Host.AddScene ("MainMenu", MenuScene);
		Host.AddScene ("InApp", InAppScene);
		Host.AddScene ("LevelSelection", () => { });
		Host.AddScene ("GamePlay", GamePlayScene);
	}

	// The host's loop: steps until done or Quit, for 200 s of frames at most.
	public static void Until (Func<bool> done, Action step)
	{
		for (int n = 0; !done () && !Application.hasQuit && n < 10000; n++) step ();
	}

	// The rider's part: rides to the open spot and stays in its trigger, one physics step a frame, until the
	// courier spawns. Answers the steps it took.
	public static int Park (GameController bike, Action step)
	{
		var trigger = GameObject.FindGameObjectWithTag ("Parking");
		bike.transform.position = trigger.transform.position;
		int steps = 0;
		Until (() => GameObject.Find ("Courier(Clone)") != null, () => {
			bike.gameObject.SendMessage ("OnTriggerStay", trigger.GetComponent<Collider> ());
			steps++;
			step ();
		});
		return steps;
	}

	// The courier's walk to the stop marker, the collision there and the handoff's animation event, until
	// the courier is gone.
	public static void HandOff (Action step)
	{
		var courier = GameObject.Find ("Courier(Clone)");
		var stop = GameObject.FindGameObjectWithTag ("pizamanstop");
		Until (() => Vector3.Distance (courier.transform.position, stop.transform.position) <= 0.1f, step);
		courier.SendMessage ("OnCollisionEnter", new Collision { gameObject = stop });
		step ();
		courier.SendMessage ("Give");
		Until (() => courier == null, step);
	}

	static GameObject Make (string name, string tag = "Untagged", GameObject parent = null, Vector3 offset = default)
	{
		var go = new GameObject (name) { tag = tag };
		if (parent != null) {
			go.transform.position = parent.transform.position + offset;
			go.transform.parent = parent.transform;
		}
		return go;
	}

	static T Add<T> (string name) where T : Component, new() => new GameObject (name).AddComponent<T> ();

	static void MenuScene ()
	{
		var menu = Add<MainMenu> ("MainMenu");
		menu.MainPanel = Make ("MainPanel");
		menu.Settings = Make ("Settings");
		menu.Rate = Make ("Rate");
		menu.Exit = Make ("Exit");
		menu.volumeBtn = Add<Button> ("Volume");
		menu.volumeBtn.gameObject.AddComponent<Image> ();
		menu.Score = Add<Text> ("Score");
	}

	// Stands in for the player's choices in "InApp": the bike and the level, then on to "GamePlay".
	static void InAppScene ()
	{
		inAppPurchase.next = bike;
		PlayerPrefs.SetString ("PlayerCar", "Bike" + (bike + 1));
		PlayerPrefs.SetInt ("CurrentLevel", level);
		Application.LoadLevel ("GamePlay");
	}

	static void GamePlayScene ()
	{
		var bar = Add<Image> ("ParkBar");
		bar.fillAmount = 0;
		var damage = Add<Image> ("Damage");
		var parkImage = Make ("ParkImage");
		var runner = Make ("Runner");
		var boy = Make ("Courier");
		boy.AddComponent<Animator> ();
		var walk = boy.AddComponent<boymovement> ();
		walk.speed = 2;
		walk.piza = Make ("Piza", parent: boy);
		boy.SetActive (false);

		var parkings = new GameObject[20];
		var locations = new GameObject[20];
		for (int i = 0; i < 20; i++) {
			parkings[i] = Make ("Parking" + (i + 1));
			parkings[i].transform.position = new Vector3 (i * 100, 0, 100);
			Make ("Trigger", "Parking", parkings[i]).AddComponent<Collider> ();
			var customer = Make ("Customer", "Civilian", parkings[i], new Vector3 (0, 0, 6));
			customer.AddComponent<Animator> ();
			customer.AddComponent<idlescript> ();
			Make ("Stop", "pizamanstop", parkings[i], new Vector3 (0, 0, 4));
			parkings[i].SetActive (false);
			locations[i] = Make ("Start" + (i + 1));
			locations[i].transform.position = new Vector3 (i * 100, 0, 0);
			locations[i].SetActive (false);
		}

		var bikes = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			bikes[i] = Make ("Bike" + (i + 1));
			bikes[i].AddComponent<Rigidbody> ();
			bikes[i].AddComponent<BikeControl> ();
			var control = bikes[i].AddComponent<GameController> ();
			control.bar = bar;
			control.damage = damage;
			control.ParkImage = parkImage;
			control.runner = runner;
			control.Boy = boy;
			control.insPos = Make ("InsPos", parent: bikes[i], offset: new Vector3 (0, 0, 1)).transform;
			control.parkings = parkings;
			control.locations = locations;
		}

		var pop = Add<Popwindows> ("Popwindows");
		pop.okCanvas = Make ("OkCanvas");
		pop.success = Make ("Success");
		pop.fail = Make ("Fail");
		pop.pause = Make ("Pause");
		pop.Health = Add<Image> ("Health");
		pop.Cash = Add<Text> ("Cash");
		pop.failScore = Add<Text> ("FailScore");
		pop.PauseScore = Add<Text> ("PauseScore");
		pop.totalScore = Add<Text> ("TotalScore");
		pop.levelScore = Add<Text> ("LevelScore");
		pop.timer = Add<Text> ("Timer");
		pop.pausebtn = Add<Button> ("PauseButton");
		pop.players = bikes;
		pop.Sound_Win = new AudioClip { name = "win" };
		pop.Sound_Fail = new AudioClip { name = "fail" };

		Add<GamePlay> ("GamePlay").bikes = Array.ConvertAll (bikes, b => b.transform);
		Add<Camera> ("Camera").gameObject.AddComponent<BikeCamera> ();
		Add<LevelManger> ("LevelManger");
		Add<LoadingScript> ("LoadingScript");
		Add<RateUs> ("RateUs").RateUsWindow = Make ("RateUsWindow");
	}
}
