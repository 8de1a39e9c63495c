/*
 * Drives Game through Open, Run and SceneManager.LoadScene and checks the status line, the named
 * objects and PlayerPrefs. Game, Engine, PlayerPrefs and Billing keep static state, so tests run
 * one at a time and each starts with Menu, which clears the prefs and rebuilds scene 0. Play then
 * sets a day and loads the game-play scene with its intro already over.
 */
using System;
using System.IO;
using System.Linq;
using System.Numerics;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game the way the start does: its scenes, its commands, its status line.
public class GameTests
{
	static string Menu()
	{
		PlayerPrefs.DeleteAll();
		Game.Open();
		// Open has already run one frame, and "wait 0" runs none, so this just returns the menu's
		// status.
		return Game.Run("wait 0");
	}

	// The game play on the given day, after the intro has ended.
	static string Play(int day = 0)
	{
		Menu();
		// The day is set before the load so that the new scene's behaviours see it from their
		// first frame.
		PlayerPrefs.SetInt("day", day);
		SceneManager.LoadScene(2);
		// 3.1 seconds is 186 frames, just past the 180 the intro camera needs for its 15 units at
		// speed 5.
		return Game.Run("wait 3.1");
	}

	/// <summary>
	/// Both helpers look names up in Game.named, so a name not made in the current scene throws.
	/// </summary>
	static bool Shown(string name) => Game.named[name].activeInHierarchy;
	static bool On(string name) => Game.named[name].GetComponent<AudioSource>().enabled;

	[Fact]
	public void MenuPlaysMusicAndDropsTheBlackCoverAfterOneSecond()
	{
		Assert.Contains("on: music", Menu());
		Assert.True(Shown("BlackImg"));
		Game.Run("wait 1");
		Assert.False(Shown("BlackImg"));
	}

	[Fact]
	public void PlayShowsLoadingAndLoadsTheGamePlayAtFiveSecondsNotBefore()
	{
		Menu();
		Game.Run("tap Play");
		Assert.True(Shown("Loading"));
		// Brackets five seconds: the tap's one frame plus 294 frames stays in scene 0, and 12 more
		// frames reach scene 2.
		Assert.StartsWith("scene 0", Game.Run("wait 4.9"));
		Assert.StartsWith("scene 2", Game.Run("wait 0.2"));
	}

	[Fact]
	public void RateUsAndMoreGameOpenTheStore()
	{
		Menu();
		var output = new StringWriter();
		// Application.OpenURL prints "open " and the URL, so capturing console output shows which
		// addresses would be opened.
		Console.SetOut(output);
		Game.Run("tap RateUs");
		Game.Run("tap MoreGame");
		Assert.Contains("open market://details?id=" + Application.identifier, output.ToString());
		Assert.Contains("open https://play.google.com/store/apps/developer?id=", output.ToString());
	}

	[Fact]
	public void RemoveAdsIsRecordedOnlyWhenTheStoreAnswersPaid()
	{
		Menu();
		Game.Run("tap RemoveAds");
		Assert.Equal(0, PlayerPrefs.GetInt("removeads"));
		Billing.paid.Add("removeads");
		Game.Run("tap RemoveAds");
		// Cleared before the assert, so later tests see the product unpaid even if the assert
		// fails.
		Billing.paid.Clear();
		Assert.Equal(1, PlayerPrefs.GetInt("removeads"));
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(1, 1)]
	[InlineData(5, 0)]
	public void GameStartShowsTheObjectiveOnDayZeroAndTheDayScreenAfter(int day, int shownDay)
	{
		// Day 5 is expected to come back as day 0, shown with the objective like day 0.
		var status = Play(day);
		Assert.Equal(shownDay, PlayerPrefs.GetInt("day"));
		Assert.Equal(shownDay == 0, Shown("objective"));
		Assert.Equal(shownDay == 0, status.Contains("startAudio"));
		Assert.Equal(shownDay != 0, Shown("days"));
		Assert.Equal(Game.named["spawn"].transform.position, Game.player.transform.position);
		var spots = new[] { "spot1", "spot2", "spot3" }.Where(Shown).ToList();
		Assert.Single(spots);
		// The key zone must sit exactly on the one spot left active.
		Assert.Equal(Game.named[spots[0]].transform.position, Game.named["key"].transform.position);
	}

	[Fact]
	public void TheIntroEndHandsOverToThePlayerOnce()
	{
		Menu();
		SceneManager.LoadScene(2);
		// Two seconds is 120 frames, short of the 180 the intro needs, so the joystick is not
		// shown yet.
		Assert.DoesNotContain("joystick", Game.Run("wait 2"));
		var status = Game.Run("wait 1.1");
		Assert.Contains("shown: joystick", status);
		Assert.Contains("GamePlayAudio", status);
		Assert.Contains("player at", status);
		Game.Run("walk bed");
		Game.Run("tap InBed");
		// An inactive player shows as "player hidden", so InBed takes effect within 60 frames.
		Assert.Contains("player hidden", Game.Run("wait 1"));
	}

	[Fact]
	public void TheBedHidesThePlayerFromTheEnemy()
	{
		Play(1);
		Game.Run("look obj");
		Game.Run("tap Hand");
		Game.Run("walk bed");
		Game.Run("tap Drop");
		Game.Run("tap InBed");
		Assert.True(Shown("BedCam"));
		Assert.Equal(Game.named["bedpoint"].transform.position, Game.player.transform.position);
		Game.Run("wait 20");
		Assert.False(Shown("gameFail"));
		Game.Run("tap OutBed");
		// Leaving the bed puts the player back at (0,0), where the spawn point is.
		Assert.Contains("player at 0,0", Game.Run("wait 0"));
	}

	[Fact]
	public void ADoorButtonTogglesTheDoorAndOpeningAlertsTheEnemy()
	{
		Play();
		Game.Run("walk door1");
		var status = Game.Run("tap Door1");
		Assert.Contains("open: door1 |", status);
		Assert.True(On("Open"));
		Assert.Contains("enemy Alert", status);
		status = Game.Run("tap Door1");
		Assert.Contains("open:  |", status);
		Assert.True(On("close"));
	}

	[Fact]
	public void TheEnemyOpensADoorOnItsPatrol()
	{
		Play();
		// door3 lies between wp2 and wp3, within trigger reach of the enemy's straight walk.
		Assert.Contains("open: door3 |", Game.Run("wait 3"));
	}

	[Fact]
	public void ItemsArePickedUpAndADroppedOneCantBeTakenAgain()
	{
		Play();
		Game.Run("look obj");
		// Looking away from the item hides the Hand button again.
		Game.Run("look wp2");
		Assert.False(Shown("Hand"));
		Game.Run("look obj");
		Game.Run("tap Hand");
		Assert.True(Shown("item"));
		Assert.False(Shown("obj"));
		var status = Game.Run("tap Drop");
		Assert.True(On("item"));
		Assert.Contains("enemy Alert", status);
		Game.Run("tap Hand");
		Assert.False(Shown("Drop"));
		Game.Run("look key");
		Assert.Contains("key yes", Game.Run("tap Hand1"));
	}

	[Fact]
	public void TheMainDoorNeedsTheKey()
	{
		Play();
		Game.Run("walk main");
		var status = Game.Run("tap Main");
		Assert.Contains("NoKey", status);
		Assert.Contains("enemy Alert", status);
		Game.player.hasKey = true;
		Assert.Contains("open: maindoor", Game.Run("tap Main"));
		Assert.True(Shown("gameComp"));
	}

	[Fact]
	public void LeavingTheWinZoneCompletesTheGame()
	{
		Play();
		Game.Run("walk win");
		Game.Run("walk spawn");
		Assert.True(Shown("gameComp"));
	}

	[Fact]
	public void TheEnemyPatrolsItsWaypointsInALoop()
	{
		Menu();
		SceneManager.LoadScene(2);
		var visited = "";
		// 1500 frames is 25 seconds. A waypoint is added only when it differs from the last one
		// recorded, so the string gives the order of visits.
		for (int i = 0; i < 1500; i++)
		{
			Engine.Frame();
			var near = new[] { "wp1", "wp2", "wp3" }.FirstOrDefault(w => Vector3.Distance(Game.named[w].transform.position, Game.enemy.transform.position) < 1.6f);
			if (near != null && !visited.EndsWith(near)) visited += " " + near;
		}
		Assert.StartsWith(" wp1 wp2 wp3 wp1 wp2", visited);
	}

	[Theory]
	[InlineData(1, false, true, true)]
	[InlineData(0, false, true, false)]
	[InlineData(1, true, true, false)]
	[InlineData(1, false, false, false)]
	public void TheEnemyChasesANearPlayerOnlyAfterADoorOpenedAndNotOnDayZero(int day, bool hide, bool doorOpened, bool chase)
	{
		Play(day);
		Game.enemy.hide = hide;
		Game.enemy.dooOpen = doorOpened;
		// "enemy" resolves to the enemy's own object, so the player is placed on the enemy at
		// (20,20).
		Game.Run("walk enemy");
		Game.Run("wait 0.1");
		Assert.Equal(chase, Game.enemy.state is AIController.State.Alert or AIController.State.Attack);
	}

	[Fact]
	public void TheStairsAlertTheEnemy()
	{
		Play();
		Game.Run("walk stair");
		Assert.Contains("enemy Alert", Game.Run("wait 0.1"));
	}

	[Fact]
	public void CaughtThePlayerFailsTheDayOnceAndTheNextDayStarts()
	{
		Play(1);
		Game.player.hasKey = true;
		Game.Run("walk stair");
		var status = Game.Run("wait 12");
		Assert.True(Shown("EndCam"));
		Assert.Contains("attackAudio hitaudio blood", status);
		status = Game.Run("wait 2");
		Assert.True(Shown("gameFail"));
		Assert.Contains("day 2 | key no", status);
		Assert.StartsWith("scene 2 | shown: days", Game.Run("wait 5"));
		Assert.Equal(2, PlayerPrefs.GetInt("day"));
	}

	[Fact]
	public void TheEndCameraZoomsEveryFrame()
	{
		Play();
		Game.named["EndCam"].SetActive(true);
		Engine.Frame();
		// 90 - 40 × 5/60 is 86.667: the value moved 5/60 of the way from 90 toward 50, one Lerp
		// step with deltaTime 1/60.
		Assert.Equal(90 - 40 * 5 / 60f, Game.named["EndCam"].GetComponent<Camera>().fieldOfView, 3);
		Game.Run("wait 2");
		Assert.Equal(50, Game.named["EndCam"].GetComponent<Camera>().fieldOfView, 1);
	}
}
