/*
 * Sets up each level scene's shared static state and measures its play time. Awake resets the
 * counters and flags, counts the energy pickups, gears and enemies in the scene, and caches the
 * player. Start records the start time. CalculateTime, sent by a level exit door before the next
 * scene loads, updates the best time and writes the time strings and counts to PlayerPrefs for the
 * results screen.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[System.Serializable]
public class LevelManager : MonoBehaviour
{
	public bool isThisMapScreen = false;
	public bool isLockScreen = false;
	public bool Invaders = false;
	public bool GunRange = false;
	private float startTime;
	private int minutes = 0;
	private int seconds = 0;
	public static float LevelEnemies = 0F;
	public static float LevelEnergy = 0F;
	public static float LevelGears = 0F;
	public static string displayTime;
	public static string displayTimeMin;
	public static string displayTimeSec;
	public static float levelTime;
	public static float EnergyCollected = 0F;
	public static float EnemiesKilled = 0;
	public static string CurrentPrefsLevel;
	public static GameObject player;
	public static Collider playerCollider;
	public static Transform playerTransform;
	public static bool LevelSelectScreen;
	public static bool GunRangeLevel;
	public static bool LockScreen;
	/// <summary>
	/// Set true on the map screen and on the gun range level.
	/// </summary>
	public static bool NoEnergyDrain = false;
	public static bool EndBossLevel = false;
	public static GameObject NoiseNode;
	public static float LeftBorder = 0F;
	public static float RightBorder = 0F;

	public virtual void Awake()
	{
		NoEnergyDrain = false;
		LevelSelectScreen = isThisMapScreen;
		LockScreen = isLockScreen;
		EndBossLevel = false;
		GunRangeLevel = GunRange;
		if(isThisMapScreen)
		{
			PlayerControl.Halfway = false;
			NoEnergyDrain = true;
		}
		if(GunRange)
		{
			NoEnergyDrain = true;
		}
		levelTime = 0;
		LevelEnergy = 0;
		LevelEnemies = 0;
		LevelGears = 0;
		EnergyCollected = 0;
		EnemiesKilled = 0;
		int i = 0;
		// Among PickUp-tagged objects, only exact names count: "PickUp" and "EnergyBall" add
		// energy, "PickUpGear" and "Gear" add gears, and any other name is ignored.
		GameObject[] pickUps = GameObject.FindGameObjectsWithTag("PickUp");
		for(int pickUpCount = pickUps.Length; i < pickUpCount; i++)
		{
			if(pickUps[i].name == "PickUp")
			{
				LevelEnergy = LevelEnergy + 1;
			}
			if(pickUps[i].name == "EnergyBall")
			{
				LevelEnergy = LevelEnergy + 1;
			}
			if(pickUps[i].name == "PickUpGear")
			{
				LevelGears = LevelGears + 1;
			}
			if(pickUps[i].name == "Gear")
			{
				LevelGears = LevelGears + 1;
			}

		}
		int i2 = 0;
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		// Adds one for every Enemy-tagged object, so the result equals the array length.
		for(int enemyCount = enemies.Length; i2 < enemyCount; i2++)
		{
				LevelEnemies = LevelEnemies + 1;
		}
		player = GameObject.Find("Player");
		playerCollider = player.collider;
		playerTransform = player.transform;
		// The scene name keys this level's best time here and its best score on the results
		// screen.
		CurrentPrefsLevel = Application.loadedLevelName;
		useGUILayout = false;
		if(GameObject.Find("NoiseNode"))
		{
			NoiseNode = GameObject.Find("NoiseNode");
		}
	}

	/// <summary>
	/// Uses equality, so an achievement is sent only when the stored count equals a milestone at
	/// the moment of the call.
	/// </summary>
	public virtual void EnemyAchievements()
	{
		int enemiesDestroyed = PlayerPrefs.GetInt("TotalEnemiesDestroyed");
		if(enemiesDestroyed == 10)	
		{
			SendAchievement("1008082");
		}
		if(enemiesDestroyed == 30)	
		{
			SendAchievement("1008092");
		}
		if(enemiesDestroyed == 75)	
		{
			SendAchievement("1006032");
		}
		if(enemiesDestroyed == 150)	
		{
			SendAchievement("1008102");
		}
		if(enemiesDestroyed == 300)	
		{
			SendAchievement("1008112");
		}
		if(enemiesDestroyed == 500)	
		{
			SendAchievement("1008122");
		}
	}

	public virtual void SendAchievement(string Achievement)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			OpenFeint.UnlockAchievement(Achievement);
		}
		if(Application.platform == RuntimePlatform.Android)
		{
			int intAchievement = UnityBuiltins.parseInt(Achievement);
			if(GameObject.Find("AndroidOpenFeint"))
			{
				GameObject OFObject = GameObject.Find("AndroidOpenFeint");
				OFObject.SendMessage("PostAchievement", intAchievement);
			}
		}
	}

	public virtual void Start()
	{
		startTime = Time.time;
	}

	/// <summary>
	/// Adds the seconds since Start to the stored total play time and saves it truncated to whole
	/// seconds.
	/// </summary>
	public virtual void CalculateTotalTime()
	{
		MonoBehaviour.print((Time.time-startTime));
		levelTime = ((Time.time - startTime) + PlayerPrefs.GetInt("TotalTimePlayed"));
		PlayerPrefs.SetInt("TotalTimePlayed", (int)levelTime);
	}

	public virtual void CalculateTime()
	{
		// levelTime is reset to 0 in Awake, so this is the time since Start.
		levelTime += (Time.time-startTime);				
		PlayerPrefs.SetInt("TotalTimePlayed", (int)(levelTime + PlayerPrefs.GetInt("TotalTimePlayed")));

		if(Invaders)
		{
			// For invaders the time left replaces the elapsed time, which is why a higher stored
			// best wins below.
			levelTime = Timer.timeLeft;
		}
		string LevelPrefsName = RuntimeServices.op_Addition(CurrentPrefsLevel, "Time");
		// The first completion always stores its time. After that, invaders keeps the highest time
		// and other levels keep the lowest.
		if(!PlayerPrefs.HasKey(LevelPrefsName))
		{
			PlayerPrefs.SetFloat(LevelPrefsName, levelTime);
		}
		else if(Invaders)
		{
			if(levelTime > PlayerPrefs.GetFloat(LevelPrefsName))
			{
				PlayerPrefs.SetFloat(LevelPrefsName, levelTime);
			}
		}
		else if(levelTime < PlayerPrefs.GetFloat(LevelPrefsName))
		{
			PlayerPrefs.SetFloat(LevelPrefsName, levelTime);
		}
		float bestTime = PlayerPrefs.GetFloat(LevelPrefsName);
		// Works in hundredths of a second: 83.47 s becomes 8347, giving 1 minute, 23 seconds and 4
		// tenths, shown as "1:23.4".
		bestTime *= 100;
		minutes = Mathf.FloorToInt(bestTime/6000);
		seconds = Mathf.FloorToInt((bestTime%6000)/100);
		float tenthsBest = (bestTime%100);
		tenthsBest = Mathf.FloorToInt(tenthsBest/10);

		String displayTimeBest = String.Format("{0:0}:{1:00}.{2:0}", minutes,seconds,tenthsBest);
		String displayTimeMinBest = String.Format("{0:0}", minutes);
		String displayTimeSecBest = String.Format("{0:00}", seconds);

		// levelTime stays in hundredths and is saved that way, so the score screen's factor of 30
		// applies to hundredths.
		levelTime *= 100F;
		minutes = (int)(levelTime/6000);
		seconds = (int)((levelTime%6000)/100);
		float tenths = Mathf.FloorToInt((levelTime%100)/10);
		displayTime = String.Format("{0:0}:{1:00}.{2:0}",minutes,seconds,tenths);
		displayTimeMin = string.Format("{0:0}",minutes);
		displayTimeSec = string.Format("{0:00}",seconds);

		PlayerPrefs.SetString("displayTimeBest", displayTimeBest);
		PlayerPrefs.SetString("displayTimeMinBest", displayTimeMinBest);
		PlayerPrefs.SetString("displayTimeSecBest", displayTimeSecBest);

		PlayerPrefs.SetString("displayTime", displayTime);
		PlayerPrefs.SetString("displayTimeMin", displayTimeMin);
		PlayerPrefs.SetString("displayTimeSec", displayTimeSec);
		
		PlayerPrefs.SetFloat("levelTime", levelTime);
		PlayerPrefs.SetFloat("LevelEnergy", LevelEnergy);
		PlayerPrefs.SetFloat("EnergyCollected", EnergyCollected);
		PlayerPrefs.SetFloat("LevelEnemies", LevelEnemies);
		PlayerPrefs.SetFloat("EnemiesKilled", EnemiesKilled);
		PlayerPrefs.SetFloat("LevelGears", LevelGears);
		PlayerPrefs.SetFloat("GearsCollected", PlayerControl.TotalGears);
	}
	public virtual void Main()
	{
	}
}
