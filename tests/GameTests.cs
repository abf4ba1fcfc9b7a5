using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// The game driven as the host and the player do, on the example's scenes.
public class GameTests
{
	// A fresh run: cleared PlayerPrefs, the scene built and its first frame run. The rate-us prompt
	// counts as shown this run, so that it pauses no other test.
	static void Open (string scene, int level = 1, int bike = 0, int score = 0)
	{
		// Register returns at once after its first call, so every test can call it.
		Scenes.Register ();
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.SetInt ("PlayerScore", score);
		RateUs.rate = true;
		Application.hasQuit = false;
		Scenes.level = level;
		Scenes.bike = bike;
		Host.Load (scene);
		// Wakes and starts the new scene's scripts with no time passing. When a scene asks for
		// another scene while it is built, as InApp does, that load happens at the end of this
		// frame.
		Host.Frame (0);
	}

	// A level chosen in "InApp", as the player starts it, with OK pressed unless told not to.
	static Popwindows Play (int level, int bike = 0, bool ok = true, int score = 0)
	{
		Open ("InApp", level, bike, score);
		// Open's frame only loaded GamePlay, so its scripts wake and start in this second
		// zero-length frame.
		Host.Frame (0);
		if (ok) Popwindows.instance.OkCanvas ();
		return Popwindows.instance;
	}

	static RateUs RatePrompt () => (RateUs)UnityEngine.Object.FindObjectOfType (typeof (RateUs));

	/// <summary>
	/// The struck object is a new bare GameObject that carries only the tag. It stays in the scene
	/// until the next Load destroys it.
	/// </summary>
	static void Hit (string tag) =>
		GameController.ins.gameObject.SendMessage ("OnCollisionEnter", new Collision { gameObject = new GameObject (tag) { tag = tag } });

	[Fact]
	public void MainMenuOpensClosedInLandscapeWithTheSavedScore ()
	{
		// These are set to the opposite values first, so the asserts below show that the menu
		// itself sets landscape and a time scale of 1.
		Time.timeScale = 0;
		Screen.orientation = ScreenOrientation.Portrait;
		Open ("MainMenu", score: 7000);
		var menu = MainMenu.instance;
		Assert.False (menu.Settings.activeSelf || menu.Rate.activeSelf || menu.Exit.activeSelf);
		Assert.Equal (ScreenOrientation.LandscapeLeft, Screen.orientation);
		Assert.Equal (1, Time.timeScale);
		Assert.Equal ("7000", menu.Score.text);
	}

	[Fact]
	public void PlayShowsAnInterstitialThenLoadsInAppAfterTwoSeconds ()
	{
		Open ("MainMenu");
		// Console output is captured around play, because the ad stub reports the interstitial it
		// was asked for only by printing it.
		var console = Console.Out;
		var output = new StringWriter ();
		Console.SetOut (output);
		MainMenu.instance.play ();
		Console.SetOut (console);
		Assert.Contains ("adMobInt interstitial", output.ToString ());
		// The load needs two seconds of frames: 1.95 s is short of that, and the scene has changed
		// once 0.1 s more brings the total to 2.05 s.
		Host.Frame (1.95f);
		Assert.Equal ("MainMenu", Host.scene);
		Host.Frame (0.1f);
		Assert.Equal ("InApp", Host.scene);
	}

	[Fact]
	public void SettingsSaveTheSteeringChoiceAndClose ()
	{
		Open ("MainMenu");
		var menu = MainMenu.instance;
		// Each pair presses one option and checks the saved choice. Ok leaves the Steer saved by
		// the option before it and still closes the panel.
		foreach (var (press, saved) in new (Action, string)[] { (menu.optTilt, "Tilt"), (menu.optTouch, "Touch"), (menu.optSteer, "Steer"), (menu.Ok, "Steer") }) {
			menu.settings ();
			press ();
			Assert.Equal (saved, PlayerPrefs.GetString ("optSteering"));
			Assert.False (menu.Settings.activeSelf);
		}
	}

	[Fact]
	public void SoundMutesWithTheOffIconAndUnmutesWithOn ()
	{
		Open ("MainMenu");
		var icon = MainMenu.instance.volumeBtn.GetComponent<Image> ();
		// AudioListener.volume is static and outlives other tests, so it is set to 1 before the
		// first toggle.
		AudioListener.volume = 1;
		MainMenu.instance.triggerAudio ();
		Assert.Equal ((0f, "off"), (AudioListener.volume, icon.sprite.name));
		MainMenu.instance.triggerAudio ();
		Assert.Equal ((1f, "on"), (AudioListener.volume, icon.sprite.name));
	}

	[Fact]
	public void BackKeyOpensRateThenTheExitConfirmation ()
	{
		Open ("MainMenu");
		var menu = MainMenu.instance;
		// Host.Tap makes GetKeyUp answer true for Escape during exactly one frame.
		Host.Tap (KeyCode.Escape);
		Assert.True (menu.Rate.activeSelf);
		menu.later ();
		Assert.True (menu.Exit.activeSelf && !menu.Rate.activeSelf);
		menu.Nopressed ();
		Assert.True (menu.MainPanel.activeSelf && !menu.Exit.activeSelf);
		menu.yespressed ();
		Assert.True (Application.hasQuit);
	}

	[Fact]
	public void StoreLinksOpenTheStorePages ()
	{
		Open ("MainMenu");
		var menu = MainMenu.instance;
		menu.RateWin ();
		menu.Now ();
		Assert.Contains ("details?id=", Application.lastURL);
		Assert.False (menu.Rate.activeSelf);
		menu.moregames ();
		Assert.Contains ("developer?id=", Application.lastURL);
	}

	[Fact]
	public void RateUsPromptShowsOncePerRunAfterFiveSecondsAndPauses ()
	{
		var pop = Play (1);
		// Open marked the prompt as shown, so it is re-armed here for this run only.
		RateUs.rate = false;
		Host.Frame (4.9f);
		Assert.False (RatePrompt ().RateUsWindow.activeSelf);
		Host.Frame (0.2f);
		Assert.True (RatePrompt ().RateUsWindow.activeSelf);
		Assert.Equal (0, Time.timeScale);
		RatePrompt ().Later ();
		Assert.Equal (1, Time.timeScale);
		// After a restart and a further 6 s of frames the prompt stays hidden, which shows it
		// comes only once per run.
		pop.restart ();
		Host.Frame ();
		Popwindows.instance.OkCanvas ();
		Host.Frame (6);
		Assert.False (RatePrompt ().RateUsWindow.activeSelf);
	}

	[Fact]
	public void LevelStartsFrozenWithTheChosenBikeAtItsStartPoint ()
	{
		var pop = Play (4, bike: 1, ok: false);
		var game = GameController.ins;
		// Bike 1 is index 1, so only the second player object is active.
		Assert.Equal (new[] { false, true, false }, Array.ConvertAll (pop.players, p => p.activeSelf));
		Assert.Same (game.parkings[3], Assert.Single (game.parkings, p => p.activeSelf));
		Assert.Same (game.locations[3], Assert.Single (game.locations, p => p.activeSelf));
		Assert.Equal (game.locations[3].transform.position, game.transform.position);
		// Before OK a whole second leaves the timer at 150; after OK the same second takes it to
		// 149.
		Host.Frame (1);
		Assert.Equal (150, pop.myTimer);
		pop.OkCanvas ();
		Host.Frame (1);
		Assert.Equal (149, pop.myTimer);
		Assert.Same (game.transform, ((BikeCamera)UnityEngine.Object.FindObjectOfType (typeof (BikeCamera))).target);
	}

	[Fact]
	public void DeliveriesWinTheLevelAndAddTheReward ()
	{
		var pop = Play (4, score: 1000);
		var game = GameController.ins;
		var customer = idlescript.ins;
		bool hint = false;
		// hint records whether the parking hint showed at any step while the bar filled. The 112
		// steps of 0.02 s each add up to 2.24 s.
		Assert.Equal (112, Scenes.Park (game, () => { hint |= game.ParkImage.activeSelf; Host.Frame (); }));
		Assert.True (hint);
		Assert.False (game.GetComponent<BikeControl> ().enabled);
		Assert.Equal (RigidbodyConstraints.FreezeAll, game.GetComponent<Rigidbody> ().constraints);
		Scenes.HandOff (Host.Frame);
		Assert.True (customer == null);
		Assert.True (game.parkings[5].activeSelf);
		Assert.Equal (1, game.PizzaDelivered);
		Scenes.Park (game, Host.Frame);
		Scenes.HandOff (Host.Frame);
		// One frame and then 0.9 s more is not yet enough for the success panel; another 0.2 s
		// brings it.
		Host.Frame ();
		Host.Frame (0.9f);
		Assert.False (pop.success.activeSelf);
		Host.Frame (0.2f);
		Assert.True (pop.success.activeSelf);
		Assert.Equal ("win", AudioSource.lastClip.name);
		// The 1000 saved at the start plus this level's reward makes 6000.
		Assert.Equal (6000, PlayerPrefs.GetInt ("PlayerScore"));
		// The win plays once: no later frame starts it again.
		AudioSource.lastClip = null;
		Host.Frame (1.1f);
		Assert.Null (AudioSource.lastClip);
	}

	[Fact]
	public void TimerShowsWholeSecondsAndFailsTheLevelAtZero ()
	{
		var pop = Play (1);
		// After 1.5 s the timer shows 30. A 31 s frame and then one normal frame drive it to 0,
		// and 1.1 s more brings the fail panel.
		Host.Frame (1.5f);
		Assert.Equal ("30", pop.timer.text);
		Host.Frame (31);
		Host.Frame ();
		Assert.Equal ("0", pop.timer.text);
		Host.Frame (1.1f);
		Assert.True (pop.fail.activeSelf);
	}

	[Fact]
	public void CrashesFailTheLevel ()
	{
		var pop = Play (1);
		// Four hits by Enemy leave the game running and the fifth ends it, while one hit by
		// MajorEnemy is enough.
		for (int hit = 0; hit < 4; hit++) Hit ("Enemy");
		Assert.False (Popwindows.gameEnd);
		Hit ("Enemy");
		Assert.True (Popwindows.gameEnd);
		Host.Frame (0.9f);
		Assert.False (pop.fail.activeSelf);
		Host.Frame (0.2f);
		Assert.True (pop.fail.activeSelf);
		Assert.Equal ("fail", AudioSource.lastClip.name);

		Play (1);
		Hit ("MajorEnemy");
		Assert.True (Popwindows.gameEnd);

		Play (1);
		var game = GameController.ins;
		game.gameObject.SendMessage ("OnTriggerStay", GameObject.FindGameObjectWithTag ("Parking").GetComponent<Collider> ());
		// A MajorEnemy in the trigger, delivered after the parking trigger's stay, leaves the bar
		// empty and ends the game.
		game.gameObject.SendMessage ("OnTriggerStay", new GameObject ("Truck") { tag = "MajorEnemy" }.AddComponent<Collider> ());
		Assert.Equal (0, game.bar.fillAmount);
		Assert.True (Popwindows.gameEnd);
	}

	[Fact]
	public void PauseComesAfterASecondAndResumeRestores ()
	{
		var pop = Play (1);
		pop.Pause ();
		// The pause button goes inactive at once, but the panel and the zero time scale come only
		// after a second.
		Assert.False (pop.pausebtn.interactable);
		Host.Frame (0.9f);
		Assert.False (pop.pause.activeSelf);
		Host.Frame (0.2f);
		Assert.True (pop.pause.activeSelf);
		Assert.Equal (0, Time.timeScale);
		pop.resume ();
		Assert.True (!pop.pause.activeSelf && pop.pausebtn.interactable && Time.timeScale == 1);
	}

	[Fact]
	public void AfterTheLevelEachButtonLoadsItsScene ()
	{
		Play (7).next ();
		Host.Frame ();
		// Finishing level 7 and pressing next saves 3 stars under Level7 and loads LevelSelection.
		Assert.Equal (3, PlayerPrefs.GetInt ("Level7"));
		Assert.Equal ("LevelSelection", Host.scene);
		foreach (var (press, scene) in new (Action<Popwindows>, string)[] { (p => p.restart (), "GamePlay"), (p => p.menu (), "MainMenu"), (p => p.back (), "MainMenu") }) {
			var pop = Play (7);
			press (pop);
			Host.Frame ();
			// The load destroyed the old Popwindows, so it now compares equal to null.
			Assert.True (pop == null);
			Assert.Equal (scene, Host.scene);
		}
	}

	[Fact]
	public void RandnoNeverAnswersTheLastIndexTwiceInARow ()
	{
		Play (1);
		// 200 draws in a row, with no draw equal to the one before it.
		int last = GameController.ins.randno ();
		for (int i = 0; i < 200; i++) {
			int next = GameController.ins.randno ();
			Assert.NotEqual (last, next);
			last = next;
		}
	}

	[Theory]
	[InlineData (3, 1, 2)]
	[InlineData (20, 2, 19)]
	[InlineData (23, 1, 2)]
	public void DeliveriesNeededAndSpotFollowTheLevel (int level, int deliveries, int spot)
	{
		Play (level);
		Assert.Equal (deliveries, GameController.ins.levelDelivery);
		Assert.True (GameController.ins.parkings[spot].activeSelf);
	}

	[Fact]
	public void RewardFollowsTheSecondsLeftAndIsGivenOnce ()
	{
		// Seconds left map to a reward: 50 gives 5000 and 19.9 gives 1000. Open's reset of the
		// saved score to 0 makes each saved score equal to the reward alone.
		foreach (var (left, reward) in new[] { (50f, 5000), (40f, 4000), (30f, 3000), (20f, 2000), (19.9f, 1000) }) {
			var pop = Play (21);
			pop.myTimer = left;
			GameController.ins.PizzaDelivered = 1;
			// Zero-length frames move no clock, so the timer keeps the value set above while the
			// reward is judged. After the second frame the score holds a single reward.
			Host.Frame (0);
			Host.Frame (0);
			Assert.Equal (reward, PlayerPrefs.GetInt ("PlayerScore"));
		}
	}

	[Theory]
	[InlineData (3, 4)]
	[InlineData (9, 6)]
	[InlineData (11, 12)]
	[InlineData (19, 16)]
	public void FirstHandoffOpensTheSpotOfTheSceneRuleThenFlipsIt (int level, int next)
	{
		// Left the other way by an earlier level, as the static flag outlives its scene.
		LoadingScript.isScene3 = level <= 10;
		Play (level);
		Scenes.Park (GameController.ins, Host.Frame);
		Scenes.HandOff (Host.Frame);
		// Levels 3 and 9 open indices 4 and 6, levels 11 and 19 open 12 and 16, and afterwards the
		// flag holds the opposite of its value before the handoff.
		Assert.True (GameController.ins.parkings[next].activeSelf);
		Assert.Equal (level <= 10, LoadingScript.isScene3);
	}
}
