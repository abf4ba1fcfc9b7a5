// Does the host's part on the Unity stand-in: builds the scenes, runs the frame loop, delivers the physics
// and animation events of a rider's play, and starts the game at its main menu.
// Run: dotnet run --project example -- LEVEL BIKE   (LEVEL 1 to 30, default 1; BIKE 0 to 2, default 0)
using System;
using UnityEngine;

Scenes.level = args.Length > 0 ? int.Parse (args[0]) : 1;
Scenes.bike = args.Length > 1 ? int.Parse (args[1]) : 0;
Scenes.Register ();
Host.Load ("MainMenu");
Host.Frame ();
Console.WriteLine ($"MainMenu: saved score {MainMenu.instance.Score.text}; pressing Play");
MainMenu.instance.play ();
Scenes.Until (() => Host.scene == "GamePlay", Host.Frame);
Host.Frame (0);
var pop = Popwindows.instance;
var game = GameController.ins;
var rate = (RateUs)UnityEngine.Object.FindObjectOfType (typeof (RateUs));
Console.WriteLine ($"Scene {Host.scene}, level {Scenes.level}: time limit {pop.myTimer} s, deliveries needed {game.levelDelivery}");
Console.WriteLine ($"Active bike {game.gameObject.name} at start position {game.transform.position}; pressing OK");
pop.OkCanvas ();

while (game.PizzaDelivered < game.levelDelivery) {
	var spot = GameObject.FindGameObjectWithTag ("Parking").transform.parent;
	Console.WriteLine ($"Rider parks at {spot.gameObject.name} {spot.position}");
	int steps = Scenes.Park (game, Step);
	Console.WriteLine ($"Bar filled in {steps} physics steps; courier spawns at {GameObject.Find ("Courier(Clone)").transform.position}");
	Scenes.HandOff (Step);
	var next = GameObject.FindGameObjectWithTag ("Parking");
	Console.WriteLine ($"Handoff done: deliveries {game.PizzaDelivered} of {game.levelDelivery}, next spot {(next == null ? "none" : next.transform.parent.gameObject.name)}");
}
Scenes.Until (() => pop.success.activeSelf, Step);
Console.WriteLine ($"Level won with {pop.myTimer:F1} s left: reward {pop.levelScore.text}, saved score {PlayerPrefs.GetInt ("PlayerScore")}, panel Success shows, clip {AudioSource.lastClip.name}");
pop.next ();
Host.Frame ();
Console.WriteLine ($"Next: {PlayerPrefs.GetInt ("Level" + Scenes.level)} stars saved; scene {Host.scene}");

// One physics step and frame; the rate-us prompt, when it shows, is answered with Later.
void Step ()
{
	Host.Frame ();
	if (!rate.RateUsWindow.activeSelf) return;
	Console.WriteLine ("Rate-us prompt shows and the game pauses; pressing Later");
	rate.Later ();
}
