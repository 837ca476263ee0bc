/*
 * Tests the level end screen and the small scripts around it. LoadEndScreen builds LevelEnd with
 * an object for every Transform and GameObject field of LevelEnd_ScorePark. It lets the test pick
 * Invaders, Rings or Range before the first frame. The tests that use it run 600 frames, twelve
 * seconds of game time, before reading texts, PlayerPrefs and the achievement list. The remaining
 * tests drive SetLevelHighScores, the submit button, the tries and total displays, and the
 * tutorial panel on their own.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ScreenTests : SceneTest
{
	LevelEnd_ScorePark endScreen;

	/// <summary>
	/// The end screen after Level1-1, with every object and text that it names in the scene.
	/// </summary>
	void LoadEndScreen(Action<LevelEnd_ScorePark> setMode)
	{
		// Both statics outlive other tests, so they are set to Level1-1, whose keys the asserts
		// read.
		LevelManager.CurrentPrefsLevel = "Level1-1";
		LevelLoadDoor.currentLevel = "Level1-1";
		Load("LevelEnd", () =>
		{
			endScreen = new GameObject("LevelEnd", typeof(AudioSource)).AddComponent<LevelEnd_ScorePark>();
			setMode(endScreen);
			// GetFields lists the public fields. Every Transform field gets its own TextMesh
			// object named after the field, and every GameObject field gets an object with
			// renderer, animation and audio. setMode has already run, and nothing starts until
			// Load's frame.
			foreach(FieldInfo field in typeof(LevelEnd_ScorePark).GetFields())
			{
				if(field.FieldType == typeof(Transform))
				{
					field.SetValue(endScreen, new GameObject(field.Name, typeof(TextMesh)).transform);
				}
				if(field.FieldType == typeof(GameObject))
				{
					field.SetValue(endScreen, new GameObject(field.Name, typeof(Renderer), typeof(Animation), typeof(AudioSource)));
				}
			}
			// The loop gave GoldNumber no TextMesh, so one is added here for GoldTextNumber.
			endScreen.GoldTextNumber = endScreen.GoldNumber.AddComponent<TextMesh>();
			endScreen.FaceTextures = new[] { new Texture(), new Texture(), new Texture() };
			endScreen.EyeTextures = new[] { new Texture(), new Texture() };
			// Both buttons start hidden and get a MapButton, whose MakeVisible enables the
			// renderer.
			foreach(GameObject button in new[] { endScreen.NextButton, endScreen.RetryButton })
			{
				button.AddComponent<MapButton>();
				button.renderer.enabled = false;
			}
		});
	}

	static string Text(Transform textObject) => ((TextMesh)textObject.GetComponent(typeof(TextMesh))).text;

	[Fact]
	public void InvadersScoreIsCountedUpWithCoinsGoldAndTheWayOn()
	{
		PlayerPrefs.SetFloat("levelTime", 1000);
		PlayerPrefs.SetInt("PlayerPoints", 5000);
		LoadEndScreen(park => park.Invaders = true);
		// After the first frame, the saved total already holds 5000 + 30000. The shown total still
		// starts from 5000.
		Assert.Equal(35000, PlayerPrefs.GetInt("PlayerPoints"));
		Assert.Equal("5000", Text(endScreen.guiTotalPoints));
		Assert.False(endScreen.NextButton.renderer.enabled);
		// At 0.02 s a frame, 600 frames give the counting twelve seconds of game time.
		Frames(600);
		Assert.Equal("30000", Text(endScreen.guiLevelPoints));
		Assert.Equal("35000", Text(endScreen.guiTotalPoints));
		Assert.Equal(30000, PlayerPrefs.GetInt("Level1-1Points"));
		Assert.Equal(50, PlayerPrefs.GetInt("PlayerCoins"));
		Assert.Equal(4, PlayerPrefs.GetInt("Level1-1"));
		Assert.True(endScreen.NextButton.renderer.enabled && endScreen.RetryButton.renderer.enabled);
		// On Windows, with Feint not approved, the leaderboard button is turned off.
		Assert.False(endScreen.LeaderBoardButton.active);
		Assert.Empty(OpenFeint.unlockedAchievements);
	}

	[Theory]
	[InlineData(true, 20, 0, 20000, 25, 1, 3)]
	[InlineData(false, 26, 0, 19500, 0, 0, 2)]
	[InlineData(false, 27, 30, 20250, 25, 4, 4)]
	public void RingsAndRangeScoreTheirHitsAndKeepTheBest(bool rings, int hits, int bestHits, int score, int coins, int medalBefore, int medal)
	{
		string hitsKey = rings ? "RingsHit" : "RangeHit";
		// A best of 0 leaves the key unset, so it reads as the missing-key 0.
		if(bestHits > 0)
		{
			PlayerPrefs.SetInt(hitsKey, bestHits);
		}
		PlayerPrefs.SetInt("Level1-1", medalBefore);
		// Both statics are set, and each row's mode reads only its own.
		RingTossController.Points = hits;
		GunRangeController.Points = hits;
		LoadEndScreen(park =>
		{
			park.Rings = rings;
			park.Range = !rings;
		});
		Frames(600);
		Assert.Equal(score.ToString(), Text(endScreen.guiLevelPoints));
		// The saved and shown best is the higher of this run's hits and the earlier best, 30 over
		// 27 in the last row.
		Assert.Equal(Math.Max(hits, bestHits), PlayerPrefs.GetInt(hitsKey));
		Assert.Equal(Math.Max(hits, bestHits).ToString(), Text(endScreen.guiTimeSecBest));
		Assert.Equal(coins, PlayerPrefs.GetInt("PlayerCoins"));
		// In the last row, the earlier medal of 4 is kept.
		Assert.Equal(medal, PlayerPrefs.GetInt("Level1-1"));
	}

	[Theory]
	[InlineData(0, 4, true)]
	[InlineData(40000, 3, false)]
	public void ApprovedIPhoneShowsTheLeaderboardAndSendsAchievements(int bestPoints, int lastLevelMedal, bool newBest)
	{
		Application.platform = RuntimePlatform.IPhonePlayer;
		OpenFeint.hasUserApprovedFeint = true;
		if(bestPoints > 0)
		{
			PlayerPrefs.SetInt("Level1-1Points", bestPoints);
		}
		// Gives medal 4 to 33 keys. Levels 0 to 2 make Level0-1 to Level0-3 and level 3 makes
		// Level1-1. Level 32 makes (29 / 10 + 1)-(29 % 10 + 1), which is Level3-10.
		for(int level = 0; level < 33; level++)
		{
			PlayerPrefs.SetInt("Level" + (level < 3 ? "0-" + (level + 1) : (level - 3) / 10 + 1 + "-" + ((level - 3) % 10 + 1)), 4);
		}
		// Then Level3-10 alone takes the row's medal, which decides whether the second achievement
		// id is expected.
		PlayerPrefs.SetInt("Level3-10", lastLevelMedal);
		PlayerPrefs.SetFloat("levelTime", 1000);
		PlayerPrefs.SetInt("PlayerPoints", 90000);
		LoadEndScreen(park => park.Invaders = true);
		Frames(600);
		// The submit button stays on only for a new best: 30000 beats an unset 0 but not 40000.
		Assert.Equal(newBest, endScreen.SubmitButton.active);
		Assert.True(endScreen.LeaderBoardButton.active);
		Assert.Equal(Math.Max(bestPoints, 30000), PlayerPrefs.GetInt("Level1-1Points"));
		Assert.Equal(lastLevelMedal == 4 ? new[] { "1008132", "1067702" } : new[] { "1008132" }, OpenFeint.unlockedAchievements);
	}

	[Fact]
	public void LevelHighScoreKeepsTheHighestLevelPoints()
	{
		MapButton.currentPrefsLevel = "Level1-1";
		LoadEndScreen(park => park.Invaders = true);
		// Saving 300 and then 200 leaves 300, and the later 400 replaces it.
		foreach(int points in new[] { 300, 200 })
		{
			PlayerControl.CurrentLevelPoints = points;
			endScreen.SendMessage("SetLevelHighScores");
		}
		Assert.Equal(300, PlayerPrefs.GetInt("Level1-1 BestScore"));
		PlayerControl.CurrentLevelPoints = 400;
		endScreen.SendMessage("SetLevelHighScores");
		Assert.Equal(400, PlayerPrefs.GetInt("Level1-1 BestScore"));
	}

	[Theory]
	[InlineData(30, 50, "LevelSelect")]
	[InlineData(90, 50, "LevelEnd")]
	public void SubmitScoreLoadsTheLevelSelectOnAClickInsideIt(float x, float y, string loaded)
	{
		// The scene holds only the submit script, whose OnGUI button sees the click.
		Load("LevelEnd", () => new GameObject("SubmitButton", typeof(LevelEnd_Submit)));
		Engine.click = new Vector2(x, y);
		// (30, 50) lands inside the button's rect and loads LevelSelect, while (90, 50) misses and
		// LevelEnd stays.
		Engine.Frame();
		Assert.Equal(loaded, Application.loadedLevelName);
	}

	[Fact]
	public void EndScreenShowsAttemptsAndAddsTheLevelToTheTotalScore()
	{
		StartGame.PlayerTotalTries = 3;
		StartGame.PlayerTotalPoints = 1000;
		PlayerControl.CurrentLevelPoints = 300;
		GUIText tries = null;
		GUIText total = null;
		Load("LevelEnd", () =>
		{
			tries = new GameObject("Tries", typeof(LevelEnd_Tries)).AddComponent<GUIText>();
			total = new GameObject("TotalScore", typeof(TotalScoreDisplay)).AddComponent<GUIText>();
		});
		// Start has run in Load's frame. Tries shows 3 and is reset to 1, and the total adds the
		// level's 300 to 1000.
		Assert.Equal("Total Attempts : 3", tries.text);
		Assert.Equal(1, StartGame.PlayerTotalTries);
		Assert.Equal("Total Score : 1300", total.text);
		Assert.Equal(1300, StartGame.PlayerTotalPoints);
	}

	[Fact]
	public void TutorialEasesThePanelTowardItsPage()
	{
		TutorialScreen.ScreenPosition = 3;
		Transform panel = null;
		Load("Tutorial", () =>
		{
			panel = new GameObject("Panel").transform;
			new GameObject("Tutorial").AddComponent<TutorialScreen>().ScreenController = panel;
		});
		// Back on page 0, a tenth of the way from 0 to -200 in a frame.
		Assert.Equal(-20, panel.position.x, 3);
		// With a tenth of the gap closed per frame, page 2 lies at 200: -20 + (200 + 20) / 10 = 2,
		// and next 2 + (200 - 2) / 10 = 21.8.
		TutorialScreen.ScreenPosition = 2;
		Engine.Frame();
		Assert.Equal(2, panel.position.x, 3);
		// No page 7: the panel goes on toward page 2.
		TutorialScreen.ScreenPosition = 7;
		Engine.Frame();
		Assert.Equal(21.8, panel.position.x, 3);
	}
}
