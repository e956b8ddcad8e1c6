using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on: the triggers, the pole's length, the best score.</summary>
public class RuleTests : FreshStart
{
	static void Move (string name, float x, float y)
	{
		GameObject.Find (name).transform.position = new Vector3 (x, y, 0);
		Engine.Frame ();
	}

	[Theory]
	[InlineData ("poleM", 0, -10, "2 False")] // planted in the ground
	[InlineData ("poleM", 2.5f, -8, "3 False")] // stuck on the next wall's side
	[InlineData ("poleM", 4, -3, "4 False")] // stuck on the next wall's top
	[InlineData ("Prisoner", 4, -2.5f, "5 False")] // landed on the next wall's top
	[InlineData ("Prisoner", 0, -10, "0 True")] // the jumper on the ground ends the game at once
	public void TriggersReportWhatTheyTouch (string name, float x, float y, string stateAndGameOver)
	{
		Play ();
		Move (name, x, y);
		Assert.Equal (stateAndGameOver, MainGame.state + " " + MainGame.isGameOver);
	}

	[Fact]
	public void ALandingIsNotOverriddenByThePoleOnTheWall ()
	{
		Play ();
		Move ("Prisoner", 4, -2.5f);
		Move ("poleM", 4, -3);
		Assert.Equal (5, MainGame.state);
	}

	[Fact]
	public void NothingCountsAfterTheGameIsOver ()
	{
		Play ();
		Run ("hold 3", "wait 2");
		Move ("poleM", 0, -10);
		Move ("Prisoner", 4, -2.5f);
		Assert.Equal (0, MainGame.state);
	}

	[Theory]
	[InlineData (5, true)]
	[InlineData (6, false)]
	public void APoleOfLengthTwoOrLessFailsAtOnce (int frames, bool fails)
	{
		Play ();
		Run ("hold " + frames, "wait 0.35");
		Assert.Equal (fails, Printed.Contains ("sound failed"));
		Assert.Equal (fails, GameObject.Find ("Pole").transform.parent != null);
	}

	[Theory]
	[InlineData (12)] // the pole swings round into the first wall
	[InlineData (21)] // the vault falls short of the next wall
	[InlineData (32)] // the jumper sticks on the next wall's side
	public void AVaultThatDoesNotLandFails (int frames)
	{
		Play ();
		Run ("hold " + frames, "wait 3");
		Assert.Contains ("sound failed", Printed);
		Assert.DoesNotContain ("sound success", Printed);
	}

	[Fact]
	public void TheBestScoreIsKeptUnlessBeaten ()
	{
		PlayerPrefs.SetInt ("BestScore", 5);
		Play ();
		Run ("hold 27", "wait 3", "hold 3", "wait 2");
		string shown = Show ();
		Assert.Contains ("label score: 1", shown);
		Assert.Contains ("label bestScore: 5", shown);
		Assert.Equal (5, PlayerPrefs.GetInt ("BestScore"));
	}

	[Fact]
	public void TheEagleStaysStillOffTheNightBackground ()
	{
		Play ();
		Run ("hold 3", "wait 2", "press PressReplay", "wait 2");
		Assert.Contains ("object Eagle [Untagged] (-30, 0, 0)", Show ());
	}
}
