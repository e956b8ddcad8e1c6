/*
 * Drives the example's scenes through its typed commands and checks what they print and what Show
 * reports. xUnit builds a new test object for each test, so the FreshStart constructor runs before
 * each one: it deletes the saved prefs, resets statics that Engine.Load leaves alone, routes
 * Console output into a StringWriter and opens the Cover. Tests then search that captured text for
 * Chartboost calls, sounds and level loads, or read Show's lines for positions, tags, sprites,
 * labels and textures. Because all engine state is static, the assembly attribute stops tests from
 * running in parallel.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The tests share the engine's static state: one at a time, each from a fresh Cover scene.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>A fresh start: no saved prefs, the Cover scene, and the game's statics as at launch.</summary>
public abstract class FreshStart
{
	/// <summary>
	/// Holds all console output since the constructor redirected it, including what opening the
	/// Cover printed.
	/// </summary>
	readonly StringWriter printed = new StringWriter ();

	protected FreshStart ()
	{
		File.Delete ("PlayerPrefs.txt");
		// Load does not touch these statics, so without this a test would begin with the
		// background or state an earlier test left.
		MainGame.bgIdx = 0;
		MainGame.state = 0;
		Engine.quit = false;
		Console.SetOut (printed);
		Scenes.Open ();
	}

	protected string Printed => printed.ToString ();

	protected static void Run (params string[] commands)
	{
		foreach (string command in commands)
			Scenes.Run (command);
	}

	/// <summary>What the example's show prints now.</summary>
	protected string Show ()
	{
		// Only text printed after this point is returned, so earlier show output cannot satisfy
		// the assertions.
		int start = Printed.Length;
		Run ("show");
		return Printed.Substring (start);
	}

	/// <summary>Opens MainGame with the next wall at x = 4, where a hold of 27 lands.</summary>
	protected static void Play ()
	{
		Run ("press PressPlay");
		// Fixing WALL2 at x = 4 replaces Build's random 3, 4 or 5, making the vault repeatable;
		// the find works because PressPlay's frame has already built MainGame.
		GameObject.FindGameObjectWithTag ("WALL2").transform.position = new Vector3 (4, -9, 0);
	}
}

/// <summary>One test a job of ../shared/jobs.md, through the example's scenes and commands.</summary>
public class JobTests : FreshStart
{

	[Fact]
	public void CoverStartsTheAdsAndShowsTheSavedVolume ()
	{
		// Carriage returns are removed so the newline-joined lines match on any platform.
		Assert.Contains ("Chartboost: init\nChartboost: showInterstitial\nChartboost: cacheInterstitial", Printed.Replace ("\r", ""));
		Assert.Contains ("sprite btn_volume: btn_volume_on", Show ());
		PlayerPrefs.SetInt ("Volume_SW", 1);
		// Reopening rebuilds the Cover after the saved Volume_SW is set to 1, which then shows as
		// off.
		Scenes.Open ();
		Assert.Contains ("sprite btn_volume: btn_volume_off", Show ());
	}

	[Fact]
	public void CoverPrisonerSwaysBackAndForth ()
	{
		Transform prisoner = GameObject.Find ("Prisoner").transform;
		// wait 0.6 is 38 frames and wait 0.7 is round(44.8) = 45; rotation.z is sin(angle / 2), so
		// its sign and growth show which way the turn goes.
		Run ("wait 0.6");
		float turned = prisoner.rotation.z;
		Run ("wait 0.7");
		Assert.True (turned < 0);
		Assert.True (prisoner.rotation.z > turned);
	}

	[Fact]
	public void BackClosesTheAdFirstThenQuits ()
	{
		// The Cover showed an interstitial at start, so the stub's onBackPressed closes it on the
		// first back and finds none on the second.
		Run ("back");
		Assert.DoesNotContain ("quit", Printed);
		Run ("back");
		Assert.Contains ("quit", Printed);
		Assert.True (Engine.quit);
	}

	[Fact]
	public void PlayLoadsTheMainGame ()
	{
		Run ("press PressPlay");
		Assert.Contains ("level MainGame", Printed);
		Assert.NotNull (GameObject.Find ("MainGame"));
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void LeaderboardShowsUnderConstructionForTwoSeconds (bool inMainGame)
	{
		if (inMainGame)
			Run ("press PressPlay");
		// wait 1.9 is 122 frames, still under two seconds; the further 13 frames pass it, and
		// Show's gui lines cover the last frame only.
		Run ("press PressLeaderboard", "wait 1.9");
		Assert.Contains ("gui: Under Construction", Show ());
		Run ("wait 0.2");
		Assert.DoesNotContain ("gui:", Show ());
	}

	[Fact]
	public void MoreGamesAsksForMoreApps ()
	{
		Run ("press PressMoreGames");
		Assert.Contains ("Chartboost: showMoreApps", Printed);
	}

	[Fact]
	public void VolumeSwitchesTheSoundsAndIsSaved ()
	{
		Run ("press PressVolume");
		Assert.Contains ("sprite btn_volume: btn_volume_off", Show ());
		Assert.Equal (1, PlayerPrefs.GetInt ("Volume_SW"));
		Play ();
		// In this run the eagle crosses and a short hold ends in a fall, so any sound played would
		// have been printed.
		Run ("wait 7", "hold 3", "wait 2");
		Assert.DoesNotContain ("sound", Printed);
		Run ("press PressBack", "press PressVolume");
		Assert.Contains ("sprite btn_volume: btn_volume_on", Show ());
		Assert.Equal (0, PlayerPrefs.GetInt ("Volume_SW"));
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void AGoodVaultScrollsToANewWallAndPole (bool holdAgainMidVault)
	{
		Play ();
		// 27 frames of touch, then a release frame; with the wall at x = 4 this vault lands.
		Run ("hold 27");
		if (holdAgainMidVault)
			Run ("wait 0.4", "hold 3");
		Run ("wait 3");
		Assert.Contains ("sound success", Printed);
		string shown = Show ();
		// After the scroll, the jumper and the former WALL2 both sit 0.13 left of where the jumper
		// and WALL1 started.
		Assert.Contains ("object Prisoner [JUMPER] (-14.13, -1.95, 0) rot 0", shown);
		Assert.Contains ("object wall3(Clone) [WALL2] (-15.13, -9, 0)", shown);
		Assert.Contains ("[WALL3]", shown);
		Assert.DoesNotContain ("[WALL1]", shown);
		Assert.Contains ("object Pole(Clone)", shown);
	}

	[Fact]
	public void AFailedVaultEndsTheGameAndSavesABeatenBestScore ()
	{
		Play ();
		// The first vault scores 1; the later hold of 3 is too short and fails.
		Run ("hold 27", "wait 3", "hold 3", "wait 2");
		Assert.Contains ("sound failed", Printed);
		string shown = Show ();
		// A turn of -90 degrees shows as 270 through Show's normalising.
		Assert.Matches (@"object Prisoner \[JUMPER\] \([-.\d]+, -9, 0\) rot 270", shown);
		Assert.Contains ("label score: 1", shown);
		Assert.Contains ("label bestScore: 1", shown);
		Assert.Equal (1, PlayerPrefs.GetInt ("BestScore"));
		// A new game that ends at score 0 leaves the saved best of 1 in place.
		Scenes.Open ();
		Play ();
		Run ("hold 3", "wait 2");
		Assert.Contains ("label bestScore: 1", Show ());
	}

	[Fact]
	public void ReplayTurnsToTheNextBackground ()
	{
		Play ();
		Run ("hold 3", "wait 2", "press PressReplay", "wait 1");
		string day = Show ();
		Assert.Contains ("texture bg: bg_a_21", day);
		Assert.Contains ("object sun(Clone)", day);
		Assert.Contains ("object wire(Clone)", day);
		Assert.Contains ("sprite howToPlay: txt_howToPlay_b", day);
		Assert.Contains ("object wall3(Clone) [WALL1] (-15, -9, 0)", day);
		Assert.Contains ("object Pole(Clone) [Untagged] (-13.4, -1.8, 0)", day);
		Assert.DoesNotContain ("MOON", day);
		Assert.DoesNotContain ("EYE", day);
		Run ("press PressReplay", "wait 1");
		string city = Show ();
		Assert.Contains ("texture bg: bg_a_31", city);
		Assert.Contains ("object buildings(Clone)", city);
		Assert.Contains ("object snows(Clone)", city);
		// Index 1 is the text after the first MainGame load, up to any later one, which leaves out
		// the interstitial the Cover showed.
		Assert.DoesNotContain ("Chartboost: showInterstitial", Printed.Split ("level MainGame")[1]);
		Run ("press PressReplay", "wait 1");
		string night = Show ();
		Assert.Contains ("Chartboost: showInterstitial", Printed.Split ("level MainGame")[1]);
		Assert.Contains ("texture bg: bg_a_11", night);
		Assert.Contains ("object moon(Clone) [MOON]", night);
		Assert.Contains ("[EYE1]", night);
		Assert.Contains ("[EYE2]", night);
		Assert.Contains ("sprite howToPlay: txt_howToPlay_w", night);
	}

	[Fact]
	public void BackReturnsToTheCover ()
	{
		Run ("press PressPlay", "press PressBack");
		Assert.Contains ("level Cover", Printed);
		Assert.NotNull (GameObject.Find ("Cover"));
	}

	[Fact]
	public void TheEagleFliesAcrossAndScreechesAtTheMiddle ()
	{
		Run ("press PressPlay", "wait 7");
		Transform eagle = GameObject.Find ("Eagle").transform;
		Assert.Contains ("sound eagle", Printed);
		Assert.Equal ("EagleWingsBeat_ANIM", eagle.GetComponent<Animation> ().clip);
		eagle.position = new Vector3 (30.5f, 8, 4);
		Run ("wait 1");
		Assert.Equal (9, eagle.position.y);
		Assert.True (eagle.position.x < 30.5f);
		eagle.position = new Vector3 (-30.5f, 9, 4);
		Run ("wait 1");
		Assert.Equal (8, eagle.position.y);
		Assert.True (eagle.position.x > -30.5f);
	}

	[Fact]
	public void EyesBlinkThroughTheirFrames ()
	{
		// Seeding before PressPlay makes every later random draw repeat, including the positions
		// Build picks.
		UnityEngine.Random.InitState (1);
		Run ("press PressPlay");
		Renderer white = GameObject.FindGameObjectWithTag ("EYE1").GetComponent<Renderer> ();
		Renderer yellow = GameObject.FindGameObjectWithTag ("EYE2").GetComponent<Renderer> ();
		string whiteSeen = "", yellowSeen = "";
		// 1280 frames are 20 seconds; a name is added only when it differs from the last one
		// added, so each string lists the texture changes in order.
		for (int frame = 0; frame < 64 * 20; frame++) {
			Engine.Frame ();
			if (!whiteSeen.EndsWith (white.material.mainTexture.name))
				whiteSeen += " " + white.material.mainTexture.name;
			if (!yellowSeen.EndsWith (yellow.material.mainTexture.name))
				yellowSeen += " " + yellow.material.mainTexture.name;
		}
		Assert.StartsWith (" eyes_w_1 eyes_w_2 eyes_w_3 eyes_w_2 eyes_w_1 eyes_w_2", whiteSeen);
		Assert.StartsWith (" eyes_y_1 eyes_y_2 eyes_y_1 eyes_y_2", yellowSeen);
	}
}
