/*
 * Tests LevelManager's setup, time keeping and achievements, and LevelLoadDoor at the title, the
 * map, the exit and the splash. Each test builds its scene through SceneTest.Load, often via
 * LoadLevel, which makes Level1-1 with a LevelManager and a Player. The test then pokes the
 * scripts with SendMessage or walks into doors with Enter, and checks PlayerPrefs, statics and the
 * loaded level name. Statics such as LevelLoadDoor.currentLevel outlive a test, so tests that read
 * them set them first.
 */
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
	/// <summary>
	/// The LevelManager of the scene that LoadLevel built last.
	/// </summary>
	LevelManager runTimeScripts;

	/// <summary>
	/// The Player gets a GUIText so that ShowGears has text to write to.
	/// </summary>
	void LoadLevel(bool invaders = false, bool mapScreen = false)
	{
		Load("Level1-1", () =>
		{
			runTimeScripts = new GameObject("RunTimeScripts").AddComponent<LevelManager>();
			runTimeScripts.Invaders = invaders;
			runTimeScripts.isThisMapScreen = mapScreen;
			new GameObject("Player", typeof(PlayerControl), typeof(GUIText));
		});
	}

	/// <summary>
	/// Load zeroes Time.time and then runs one frame, so the played time is set afterwards.
	/// CalculateTime then reads it as the seconds played.
	/// </summary>
	void PlayFor(float seconds, bool invaders = false)
	{
		LoadLevel(invaders);
		Time.time = seconds;
		runTimeScripts.SendMessage("CalculateTime");
	}

	[Fact]
	public void SetupCountsTaggedEnergyGearsAndEnemiesButNoCopies()
	{
		Load("Level1-1", () =>
		{
			new GameObject("RunTimeScripts", typeof(LevelManager));
			new GameObject("Player");
			// Seven tagged pick-ups yield five counted ones. The two (Clone) copies and the
			// untagged PickUp below are not counted.
			foreach(string name in new[] { "PickUp", "EnergyBall", "PickUpGear", "Gear", "Gear", "PickUp(Clone)", "Gear(Clone)" })
			{
				new GameObject(name).tag = "PickUp";
			}
			new GameObject("PickUp");
			new GameObject("Enemy").tag = "Enemy";
			new GameObject("Enemy").tag = "Enemy";
		});
		Assert.Equal(2, LevelManager.LevelEnergy);
		Assert.Equal(3, LevelManager.LevelGears);
		Assert.Equal(2, LevelManager.LevelEnemies);
		Assert.Equal("Player", LevelManager.player.name);
		Assert.Equal("Level1-1", LevelManager.CurrentPrefsLevel);
		Assert.False(LevelManager.NoEnergyDrain);
	}

	[Fact]
	public void MapScreenStopsEnergyDrainAndClearsHalfway()
	{
		// Set beforehand so the test can see the map screen clear it.
		PlayerControl.Halfway = true;
		LoadLevel(mapScreen: true);
		Assert.True(LevelManager.NoEnergyDrain);
		Assert.False(PlayerControl.Halfway);
	}

	[Theory]
	[InlineData(false, 83.96F, 90.96F, "1:30.9", "1:23.9", 173)]
	[InlineData(true, 83.4F, 50F, "0:50.0", "1:23.4", 20)]
	public void LevelTimeKeepsTheBestTimeWithTenthsFloored(bool invaders, float first, float second, string display, string best, int totalTimePlayed)
	{
		// Other levels keep the lower time played; Invaders keep the higher time left.
		foreach(float time in new[] { first, second })
		{
			// Both runs save into the same cleared PlayerPrefs, so the second run sees the first
			// run's best.
			Timer.timeLeft = time;
			// Other levels take the played time from Time.time. Invaders runs are played for a
			// fixed 10 s and ranked by timeLeft.
			PlayFor(invaders ? 10 : time, invaders);
		}
		// The latest run is shown: 90.96 s is 1 min 30.96 s, shown as 1:30.9 with the tenths
		// floored. The best stays 83.96 s as 1:23.9, or 83.4 s left beats 50 s for Invaders.
		Assert.Equal(display, PlayerPrefs.GetString("displayTime"));
		Assert.Equal(best, PlayerPrefs.GetString("displayTimeBest"));
		Assert.Equal("1", PlayerPrefs.GetString("displayTimeMinBest"));
		Assert.Equal("23", PlayerPrefs.GetString("displayTimeSecBest"));
		Assert.Equal(second * 100, PlayerPrefs.GetFloat("levelTime"), 2);
		// Whole seconds add up: 83 + 90 = 173, and 10 + 10 = 20 for the Invaders runs.
		Assert.Equal(totalTimePlayed, PlayerPrefs.GetInt("TotalTimePlayed"));
	}

	[Fact]
	public void TotalTimeAddsTheLevelSeconds()
	{
		PlayerPrefs.SetInt("TotalTimePlayed", 100);
		LoadLevel();
		Time.time = 12.5F;
		runTimeScripts.SendMessage("CalculateTotalTime");
		// Only the whole 12 seconds of 12.5 are added to the 100 already saved.
		Assert.Equal(112, PlayerPrefs.GetInt("TotalTimePlayed"));
	}

	[Theory]
	[InlineData(RuntimePlatform.IPhonePlayer, 10, "1008082")]
	[InlineData(RuntimePlatform.Android, 500, "1008122")]
	[InlineData(RuntimePlatform.WindowsPlayer, 10, null)]
	[InlineData(RuntimePlatform.IPhonePlayer, 11, null)]
	public void EnemyMilestonesUnlockAchievementsOnPhones(RuntimePlatform platform, int enemiesDestroyed, string achievement)
	{
		// hasUserApprovedFeint stays false from the SceneTest constructor in every row.
		Application.platform = platform;
		PlayerPrefs.SetInt("TotalEnemiesDestroyed", enemiesDestroyed);
		LoadLevel();
		// AndroidOpenFeint.PostAchievement records an id in the same list as
		// OpenFeint.UnlockAchievement, so the list shows the Android unlock too.
		new GameObject("AndroidOpenFeint", typeof(AndroidOpenFeint));
		runTimeScripts.SendMessage("EnemyAchievements");
		// In these rows, 10 on iPhone and 500 on Android each unlock one id. Windows and a count
		// of 11 unlock nothing.
		Assert.Equal(achievement == null ? new string[0] : new[] { achievement }, OpenFeint.unlockedAchievements);
	}

	[Theory]
	[InlineData(0, "LevelSelect_W1")]
	[InlineData(1, "LevelSplash")]
	public void LevelSelectDoorOpensOnlyForAnUnlockedLevel(int levelPref, string loaded)
	{
		PlayerPrefs.SetInt("Level1-1", levelPref);
		// currentLevel is static and survives earlier tests, so it is cleared to show that a
		// locked door leaves it unset.
		LevelLoadDoor.currentLevel = null;
		LevelLoadDoor door = null;
		Load("LevelSelect_W1", () =>
		{
			door = Door("Level1-1");
			door.LevelSelectDoor = true;
			door.LevelToLoadScreenName = "Invaders 1";
			door.LeaderBoardID = 7;
		});
		// The lock mesh is visible only while Level1-1 holds 0.
		Assert.Equal(levelPref == 0, door.LockMesh.renderer.enabled);
		Enter(door);
		// A locked door loads nothing; an open one goes to LevelSplash, not to the level itself.
		Assert.Equal(loaded, Application.loadedLevelName);
		if(levelPref > 0)
		{
			Assert.Equal("DoorOpen", door.DoorMesh.animation.lastPlayed);
			Assert.Equal("Level1-1", LevelLoadDoor.currentLevel);
			Assert.Equal("Invaders 1", LevelLoadDoor.LevelToLoadName);
			Assert.Equal(7, PlayerPrefs.GetInt("LeaderBoardID"));
		}
		else
		{
			Assert.Null(LevelLoadDoor.currentLevel);
		}
	}

	LevelLoadDoor EnterTitleDoor(bool newGame)
	{
		LevelLoadDoor door = null;
		Load("Title", () =>
		{
			// A first new game does not use LevelSelect_W3, so the test can tell which world the
			// door loaded.
			door = Door(newGame ? "LevelSelect_W3" : "LevelSelect_W");
			door.LevelSelectDoor = true;
			door.NewGame = newGame;
			door.Continue = !newGame;
			if(newGame)
			{
				door.gameObject.AddComponent<NewGame>();
			}
		});
		Enter(door);
		return door;
	}

	[Fact]
	public void NewGameStartsTheSaveThatOpensContinue()
	{
		// With no save, the Continue door stays locked and Title stays loaded.
		Assert.True(EnterTitleDoor(newGame: false).LockMesh.renderer.enabled);
		Assert.Equal("Title", Application.loadedLevelName);
		EnterTitleDoor(newGame: true);
		// The first new game goes to world 1 from the fresh WorldMap save, not to the door's own
		// LevelSelect_W3.
		Assert.Equal("LevelSelect_W1", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("Continue"));
		Assert.Equal(1, PlayerPrefs.GetInt("WorldMap"));
		Assert.Equal(1, PlayerPrefs.GetInt("Level1-1"));
		EnterTitleDoor(newGame: true);
		// Once the save exists, a new-game door goes straight to its own LevelToLoad.
		Assert.Equal("LevelSelect_W3", Application.loadedLevelName);
		PlayerPrefs.SetInt("WorldMap", 2);
		// With WorldMap at 2, the Continue door is open and loads the splash. currentLevel is set
		// to LevelSelect_W plus the world number.
		Assert.False(EnterTitleDoor(newGame: false).LockMesh.renderer.enabled);
		Assert.Equal("LevelSplash", Application.loadedLevelName);
		Assert.Equal("LevelSelect_W2", LevelLoadDoor.currentLevel);
	}

	/// <summary>
	/// The door is built after Load's frame, so one more frame runs its scripts' Awake and Start.
	/// </summary>
	LevelLoadDoor LoadExitDoor()
	{
		LoadLevel();
		LevelLoadDoor door = Door("LevelEnd");
		door.LevelToUnlock = "Level1-2";
		Engine.Frame();
		return door;
	}

	[Theory]
	[InlineData(0, 1)]
	[InlineData(3, 3)]
	public void ExitDoorShowsGearsUnlocksTheNextLevelAndSavesTheTime(int nextLevelBefore, int nextLevelAfter)
	{
		// Unlocking raises a 0 to 1, while a level already at 3 keeps 3.
		PlayerPrefs.SetInt("Level1-2", nextLevelBefore);
		PlayerControl.TotalGears = 2;
		PlayerControl.Halfway = true;
		LevelLoadDoor door = LoadExitDoor();
		Enter(door);
		Assert.Equal("Gears : 2", LevelManager.player.guiText.text);
		Assert.True(door.audio.isPlaying);
		Assert.Equal(nextLevelAfter, PlayerPrefs.GetInt("Level1-2"));
		// The exit saves the time under the current level's name plus Time.
		Assert.True(PlayerPrefs.HasKey("Level1-1Time"));
		Assert.False(PlayerControl.Halfway);
		Assert.Equal("LevelEnd", Application.loadedLevelName);
	}

	[Fact]
	public void ExitDoorDoesNothingOnceThePlayerLeftItsTrigger()
	{
		LevelLoadDoor door = LoadExitDoor();
		// Leaving the trigger closes the door, so the later door message neither loads a level nor
		// unlocks Level1-2.
		trigger.SendMessage("OnTriggerEnter");
		trigger.SendMessage("OnTriggerExit");
		door.SendMessage("OnTriggerEnter");
		Engine.Frame();
		Assert.Equal("DoorClose", door.DoorMesh.animation.lastPlayed);
		Assert.Equal("Level1-1", Application.loadedLevelName);
		Assert.False(PlayerPrefs.HasKey("Level1-2"));
	}

	[Fact]
	public void SplashShowsTheNameThenLoadsTheLevelAfterTwoSeconds()
	{
		LevelLoadDoor.LevelToLoadName = "Invaders 1";
		LevelLoadDoor.currentLevel = "Level1-1";
		TextMesh levelName = null;
		Load("LevelSplash", () =>
		{
			levelName = new GameObject("LevelName").AddComponent<TextMesh>();
			levelName.gameObject.AddComponent<LevelSplashName>().GUItext = levelName;
		});
		Assert.Equal("Invaders 1", levelName.text);
		// Load's frame plus 95 more bring Time.time to 1.92 s, still before the load. Ten more
		// frames reach 2.12 s, past it.
		Frames(95);
		Assert.Equal("LevelSplash", Application.loadedLevelName);
		Frames(10);
		Assert.Equal("Level1-1", Application.loadedLevelName);
	}
}
