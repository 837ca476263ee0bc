// The host's part: builds each scene in code, as a scene file holds it, and plays the player along
// one path, from a new game through an Invaders level to its end screen, on the stand-in engine.
using System;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Door and trigger are overwritten by Door whenever a scene builds one, so Enter(trigger) and
	/// Enter(door) act on the door of the scene that is loaded now.
	/// </summary>
	static GameObject door;
	static GameObject trigger;
	/// <summary>
	/// Set by Build when LevelSplash and LevelEnd_Invaders are made; Main reads them once those
	/// scenes are loaded.
	/// </summary>
	static TextMesh splashText;
	static LevelEnd_ScorePark endScreen;

	/// <summary>
	/// Runs Title, LevelSelect_W1, LevelSplash, Level1-1 and LevelEnd_Invaders in turn. After each
	/// load an extra Engine.Frame is needed. LoadScene builds a scene at the end of a frame, after
	/// the Awake and Start passes, so its scripts only start in the following frame.
	/// </summary>
	static void Main()
	{
		// ScreenTests expects an approved iPhone to show the leaderboard button and to unlock
		// achievements on the end screen.
		Application.platform = RuntimePlatform.IPhonePlayer;
		OpenFeint.hasUserApprovedFeint = true;
		// Boot builds Title at once; the following Frame calls Awake and Start on its scripts.
		Engine.Boot(Build, "Title");
		Engine.Frame();
		// The trigger comes before the door, as in SceneTest.Enter. LevelTests shows that a door
		// entered after its trigger was left only plays its close animation.
		Enter(trigger);
		Enter(door);
		// These values are read before any further frame runs, so they come from the door's
		// message itself. NewGameSetUp writes 1 for each of them.
		Console.WriteLine("Saved: Continue " + PlayerPrefs.GetInt("Continue") + ", WorldMap " + PlayerPrefs.GetInt("WorldMap") + ", Level1-1 " + PlayerPrefs.GetInt("Level1-1"));
		// Application.LoadLevel only records the name, so frames are run until the end-of-frame
		// load has happened.
		RunUntilLoaded();
		Engine.Frame();
		Enter(trigger);
		// The new save unlocked Level1-1, so this door goes to LevelSplash rather than straight
		// into the level, as LevelTests expects.
		Enter(door);
		RunUntilLoaded();
		Engine.Frame();
		// LevelTests expects the splash to show the map door's LevelToLoadScreenName, here
		// Invaders 1.
		Console.WriteLine("Shows: " + splashText.text);
		// The splash loads Level1-1 about two seconds of game time later, some 100 frames at 0.02
		// s each.
		RunUntilLoaded();
		Engine.Frame();
		// These are counted when the level sets up. LevelTests expects copies named with (Clone)
		// to be left out, and this scene tags one such copy.
		Console.WriteLine("Energy " + LevelManager.LevelEnergy + ", gears " + LevelManager.LevelGears + ", enemies " + LevelManager.LevelEnemies);
		// What the player, the countdown and the enemies count while the level is played.
		PlayerControl.TotalGears = 1;
		PlayerControl.CurrentLevelPoints = 300;
		LevelManager.EnergyCollected = 2;
		LevelManager.EnemiesKilled = 3;
		// The end screen's Tries object shows this count and, as ScreenTests expects, sets it back
		// to 1.
		StartGame.PlayerTotalTries = 2;
		Timer.timeLeft = 40;
		// Time.time has run since the program's first frame, not since Level1-1 loaded, so this
		// waits until three seconds have passed in total.
		RunUntil(() => Time.time > 3);
		Enter(trigger);
		// This is read after the trigger alone, before the door itself is entered.
		Console.WriteLine("Player shows: " + LevelManager.player.guiText.text);
		Enter(door);
		// LevelTests expects the exit door to save the level's time under these keys and to raise
		// Level1-2 from 0 to 1.
		Console.WriteLine("Time left " + PlayerPrefs.GetString("displayTime") + ", best " + PlayerPrefs.GetString("displayTimeBest") + ", Level1-2 " + PlayerPrefs.GetInt("Level1-2"));
		RunUntilLoaded();
		// Hidden built both buttons with disabled renderers. ScreenTests finds them still hidden
		// after the first frame and shown within 600 frames.
		RunUntil(() => endScreen.NextButton.renderer.enabled && endScreen.RetryButton.renderer.enabled);
		// The end screen keeps the level's medal in the Level1-1 key, overwriting the 1 that the
		// new save put there.
		Console.WriteLine("Next and Retry visible; level score " + Text(endScreen.guiLevelPoints) + ", total " + Text(endScreen.guiTotalPoints) + ", coins " + PlayerPrefs.GetInt("PlayerCoins") + ", medal " + PlayerPrefs.GetInt("Level1-1"));
		// GameObject.Find returns the first active object with that name, here the two built last
		// in Build.
		Console.WriteLine(GameObject.Find("Tries").guiText.text + "; " + GameObject.Find("TotalScore").guiText.text);
		Console.WriteLine("Achievements unlocked: " + string.Join(", ", OpenFeint.unlockedAchievements));
		// Engine.click lasts one frame, and GUI.Button reports it only if it lies inside the
		// button's Rect. ScreenTests shows (30, 50) inside Submit's button, which loads
		// LevelSelect. Build has no case for that name, so the new scene is empty.
		Engine.click = new Vector2(30, 50);
		Console.WriteLine("Clicks Submit Score");
		Engine.Frame();
	}

	/// <summary>
	/// The player walks into a trigger or a door.
	/// </summary>
	static void Enter(GameObject triggerOrDoor) => triggerOrDoor.SendMessage("OnTriggerEnter");

	/// <summary>
	/// Remembers the current name and runs frames until it changes, which happens at the end of a
	/// frame that follows a LoadLevel call.
	/// </summary>
	static void RunUntilLoaded()
	{
		string level = Application.loadedLevelName;
		RunUntil(() => Application.loadedLevelName != level);
	}

	/// <summary>
	/// Checks the condition before each frame, so no frame runs if it already holds. After 1000
	/// frames, 20 seconds at the default deltaTime, it throws a TimeoutException naming the loaded
	/// level.
	/// </summary>
	static void RunUntil(Func<bool> done)
	{
		for(int frame = 0; !done(); frame++)
		{
			if(frame == 1000)
			{
				throw new TimeoutException("Still in " + Application.loadedLevelName);
			}
			Engine.Frame();
		}
	}

	static string Text(Transform textObject) => ((TextMesh)textObject.GetComponent(typeof(TextMesh))).text;

	/// <summary>
	/// Builds a door with its audio, a LockMesh with renderer and animation, and a DoorTrigger
	/// parented to the door. It stores door and trigger in the statics for Main.
	/// </summary>
	static LevelLoadDoor Door(string levelToLoad)
	{
		door = new GameObject("Door", typeof(AudioSource));
		LevelLoadDoor script = door.AddComponent<LevelLoadDoor>();
		script.LevelToLoad = levelToLoad;
		script.LockMesh = new GameObject("LockMesh", typeof(Renderer), typeof(Animation));
		trigger = new GameObject("DoorTrigger", typeof(LevelLoadDoorTrigger));
		trigger.transform.parent = door.transform;
		return script;
	}

	static Transform TextObject(string name) => new GameObject(name, typeof(TextMesh)).transform;

	/// <summary>
	/// The Renderer is added disabled, so the object starts hidden until something enables it.
	/// </summary>
	static GameObject Hidden(string name, params Type[] components)
	{
		GameObject hidden = new GameObject(name, components);
		hidden.AddComponent<Renderer>().enabled = false;
		return hidden;
	}

	/// <summary>
	/// Engine calls this with each level name right after clearing the scene, so every object made
	/// here lands in the new scene.
	/// </summary>
	static void Build(string level)
	{
		Console.WriteLine("== " + level);
		switch(level)
		{
			case "Title":
				LevelLoadDoor newGameDoor = Door("LevelSelect_W1");
				newGameDoor.LevelSelectDoor = true;
				newGameDoor.NewGame = true;
				door.AddComponent<NewGame>();
				break;
			case "LevelSelect_W1":
				// LevelTests expects a map screen to stop energy drain and to clear
				// PlayerControl.Halfway.
				new GameObject("RunTimeScripts").AddComponent<LevelManager>().isThisMapScreen = true;
				// LevelTests expects LevelManager.player to be the object named Player.
				new GameObject("Player");
				LevelLoadDoor levelDoor = Door("Level1-1");
				levelDoor.LevelSelectDoor = true;
				levelDoor.LevelToLoadScreenName = "Invaders 1";
				// LevelTests checks that this is saved to PlayerPrefs as LeaderBoardID when the
				// door opens.
				levelDoor.LeaderBoardID = 101;
				break;
			case "LevelSplash":
				splashText = new GameObject("LevelName").AddComponent<TextMesh>();
				splashText.gameObject.AddComponent<LevelSplashName>().GUItext = splashText;
				break;
			case "Level1-1":
				new GameObject("RunTimeScripts").AddComponent<LevelManager>().Invaders = true;
				// The GUIText takes the gears text that PlayerControl.ShowGears writes.
				new GameObject("Player", typeof(PlayerControl), typeof(GUIText), typeof(Collider));
				foreach(string name in new[] { "PickUp", "EnergyBall", "Gear", "PickUp(Clone)" })
				{
					new GameObject(name).tag = "PickUp";
				}
				// The three tagged enemies give the enemy count that Main prints.
				for(int enemy = 0; enemy < 3; enemy++)
				{
					new GameObject("Enemy").tag = "Enemy";
				}
				// LevelToUnlock names the save key that the exit door raises from 0 to 1.
				Door("LevelEnd_Invaders").LevelToUnlock = "Level1-2";
				break;
			case "LevelEnd_Invaders":
				endScreen = new GameObject("LevelEnd", typeof(AudioSource)).AddComponent<LevelEnd_ScorePark>();
				endScreen.Invaders = true;
				endScreen.guiPoints = TextObject("Points");
				endScreen.guiTimeMin = TextObject("TimeMin");
				endScreen.guiTimeSec = TextObject("TimeSec");
				endScreen.guiLevelPoints = TextObject("LevelPoints");
				endScreen.guiTotalPoints = TextObject("TotalPoints");
				endScreen.guiTimeMinBest = TextObject("TimeMinBest");
				endScreen.guiTimeSecBest = TextObject("TimeSecBest");
				endScreen.guiLevelPointsBest = TextObject("LevelPointsBest");
				endScreen.CoinObject = new GameObject("Coin", typeof(Renderer));
				endScreen.RobotoHeadObject = new GameObject("RobotoHead", typeof(Renderer));
				endScreen.RobotoEyeObject = new GameObject("RobotoEye", typeof(Renderer));
				// These are the same texture counts that ScreenTests supplies.
				endScreen.FaceTextures = new[] { new Texture(), new Texture(), new Texture() };
				endScreen.EyeTextures = new[] { new Texture(), new Texture() };
				endScreen.NextButton = Hidden("NextButton", typeof(MapButton));
				endScreen.RetryButton = Hidden("RetryButton", typeof(MapButton));
				endScreen.SubmitButton = new GameObject("SubmitButton", typeof(LevelEnd_Submit));
				endScreen.LeaderBoardButton = new GameObject("LeaderBoardButton");
				endScreen.SubmitText = new GameObject("SubmitText");
				endScreen.LeaderText = new GameObject("LeaderText");
				endScreen.BoardText = new GameObject("BoardText");
				endScreen.GoldNumber = new GameObject("GoldNumber", typeof(Renderer), typeof(Animation), typeof(AudioSource), typeof(TextMesh));
				endScreen.GoldTextNumber = (TextMesh)endScreen.GoldNumber.GetComponent(typeof(TextMesh));
				endScreen.GoldX = new GameObject("GoldX", typeof(Renderer));
				endScreen.GoldCoin = new GameObject("GoldCoin", typeof(Renderer));
				// Main finds both of these by name after the end screen has run.
				new GameObject("Tries", typeof(GUIText), typeof(LevelEnd_Tries));
				new GameObject("TotalScore", typeof(GUIText), typeof(TotalScoreDisplay));
				break;
		}
	}
}
