/*
 * Shows the end-of-level results for the rings, shooting range and invaders stages and animates
 * the score counting up. Start works out the level score from whichever mode flag is set and saves
 * the player's new points total straight away. After half a second it lets Update run three phases
 * in order: the level score counts up, then the running total counts up, then a medal is chosen
 * and the buttons appear. Each phase begins only after the one before has set its Complete flag.
 * Best scores, coins and medal levels are kept in PlayerPrefs, where other scenes read them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[System.Serializable]
public class LevelEnd_ScorePark : MonoBehaviour
{
	/// <summary>
	/// Start and Update test each mode flag separately, so if two are set, both branches run, the
	/// later one's levelScore is kept, and their coin bonuses add up.
	/// </summary>
	public bool Invaders = false;
	public bool Rings = false;
	public bool Range = false;
	public Transform guiPoints;
	public Transform guiTimeMin;
	public Transform guiTimeSec;
	public Transform guiLevelPoints;
	public Transform guiTotalPoints;
	public Transform guiTimeMinBest;
	public Transform guiTimeSecBest;
	public Transform guiLevelPointsBest;
	public GameObject CoinObject;
	public Material OutlineMaterial;
	public Material BronzeMaterial;
	public Material SilverMaterial;
	public Material GoldMaterial;
	public GameObject RobotoHeadObject;
	public GameObject RobotoEyeObject;
	public int FaceMaterialID = 0;
	public int EyeMaterialID = 0;
	public Texture[] FaceTextures;
	public Texture[] EyeTextures;
	public GameObject NextButton;
	public GameObject RetryButton;
	public GameObject SubmitButton;
	public GameObject LeaderBoardButton;
	public GameObject SubmitText;
	public GameObject LeaderText;
	public GameObject BoardText;
	public AudioClip TallySound;
	public AudioClip RewardSound;
	public GameObject GoldNumber;
	public TextMesh GoldTextNumber;
	public GameObject GoldX;
	public GameObject GoldCoin;
	private TextMesh guiPointsTextMesh;
	private TextMesh guiTimeMinTextMesh;
	private TextMesh guiTimeSecTextMesh;
	private TextMesh guiLevelPointsTextMesh;
	private TextMesh guiEnergyTextMesh;
	private TextMesh guiEnemyTextMesh;
	private TextMesh guiTotalPointsTextMesh;
	private TextMesh guiTimeMinTextMeshBest;
	private TextMesh guiTimeSecTextMeshBest;
	private TextMesh guiEnergyTextMeshBest;
	private TextMesh guiEnemyTextMeshBest;
	private TextMesh guiLevelPointsTextMeshBest;
	/// <summary>
	/// Set by Start after its half-second wait; until then Update does nothing.
	/// </summary>
	private bool StartTally = false;
	/// <summary>
	/// Seconds between tally steps. A step happens at most once per frame, so any rate shorter than
	/// a frame gives one step every frame.
	/// </summary>
	private float TallyRate = 0.01F;
	private int levelEnergy = 0;
	private int levelEnemies = 0;
	private int levelScore = 0;
	/// <summary>
	/// The old total plus this level's score. Start has already saved it, so the count-up in Update
	/// only changes what is shown.
	/// </summary>
	private int newPlayerScore = 0;
	private bool ScoreTallyComplete = false;
	private float ScoreTallyUpdate = 0.0F;
	private int ScoreTally = 0;
	private bool TotalTallyComplete = false;
	private float TotalTallyUpdate = 0.0F;
	private int TotalTally = 0;
	private bool CoinComplete = false;
	private bool NewBestScore = false;
	/// <summary>
	/// Read from PlayerPrefs when the score tally ends, raised by any bonus, and saved by
	/// ShowGoldBonus.
	/// </summary>
	private int CurrentCoins = 0;

 
	public virtual void Awake()
	{
		// Caches the text meshes once for Start and Update. The leaderboard controls and the gold
		// bonus stay hidden until the tally finishes.
		guiPointsTextMesh = (TextMesh)guiPoints.GetComponent(typeof(TextMesh));
		guiTimeMinTextMesh = (TextMesh)guiTimeMin.GetComponent(typeof(TextMesh));
		guiTimeSecTextMesh = (TextMesh)guiTimeSec.GetComponent(typeof(TextMesh));
		guiLevelPointsTextMesh = (TextMesh)guiLevelPoints.GetComponent(typeof(TextMesh));
		guiTotalPointsTextMesh = (TextMesh)guiTotalPoints.GetComponent(typeof(TextMesh));
		guiTimeMinTextMeshBest = (TextMesh)guiTimeMinBest.GetComponent(typeof(TextMesh));
		guiTimeSecTextMeshBest = (TextMesh)guiTimeSecBest.GetComponent(typeof(TextMesh));
		guiLevelPointsTextMeshBest = (TextMesh)guiLevelPointsBest.GetComponent(typeof(TextMesh));
		SubmitButton.active = false;
		LeaderBoardButton.active = false;
		SubmitText.active = false;
		LeaderText.active = false;
		BoardText.active = false;
		NewBestScore = false;
		GoldNumber.renderer.enabled = false;
		GoldX.renderer.enabled = false;
		GoldCoin.renderer.enabled = false;
	}

	public virtual IEnumerator Start()
	{
		// LevelManager.CalculateTime stores "levelTime" as the time left multiplied by 100. So 10
		// seconds left is stored as 1000 and gives a score of 30000.
		if(Invaders)
		{
			guiTimeMinTextMesh.text = PlayerPrefs.GetString("displayTimeMin");
			guiTimeSecTextMesh.text = PlayerPrefs.GetString("displayTimeSec");
			guiTimeMinTextMeshBest.text = PlayerPrefs.GetString("displayTimeMinBest");
			guiTimeSecTextMeshBest.text = PlayerPrefs.GetString("displayTimeSecBest");
			int timeBonus = (int)(30*PlayerPrefs.GetFloat("levelTime"));
			levelScore = timeBonus;
		}
		if(Rings)
		{
			guiTimeMinTextMesh.text = string.Empty;
			guiTimeSecTextMesh.text = RuntimeServices.op_Addition(string.Empty, RingTossController.Points);
			// The hit record only ever rises. On the first run there is no key, so the current
			// hits become the record.
			if(PlayerPrefs.HasKey("RingsHit"))
			{
				if(RingTossController.Points > PlayerPrefs.GetInt("RingsHit"))
				{
					PlayerPrefs.SetInt("RingsHit", RingTossController.Points);
				}
			}
			else
			{
				PlayerPrefs.SetInt("RingsHit", RingTossController.Points);
			}
			guiTimeMinTextMeshBest.text = string.Empty;
			guiTimeSecTextMeshBest.text = RuntimeServices.op_Addition(string.Empty, PlayerPrefs.GetInt("RingsHit"));
			// 1000 per ring, so 20 rings reach 20000, the line for the coin bonus and the silver
			// medal.
			levelScore = RingTossController.Points*1000;
		}
		if(Range)
		{
			guiTimeMinTextMesh.text = string.Empty;
			guiTimeSecTextMesh.text = RuntimeServices.op_Addition(string.Empty, GunRangeController.Points);
			if(PlayerPrefs.HasKey("RangeHit"))
			{
				if(GunRangeController.Points > PlayerPrefs.GetInt("RangeHit"))
				{
					PlayerPrefs.SetInt("RangeHit", GunRangeController.Points);
				}
			}
			else
			{
				PlayerPrefs.SetInt("RangeHit", GunRangeController.Points);
			}
			guiTimeMinTextMeshBest.text = string.Empty;
			guiTimeSecTextMeshBest.text = RuntimeServices.op_Addition(string.Empty, PlayerPrefs.GetInt("RangeHit"));
			// 750 per hit: 26 hits give 19500 and 27 give 20250, so 27 is the fewest hits that
			// reach the 20000 bonus and silver line.
			levelScore = GunRangeController.Points*750;
		}
		// The total is saved here, before any tally, so the points are kept even if the screen is
		// left before the animation ends.
		TotalTally = PlayerPrefs.GetInt("PlayerPoints");
		newPlayerScore = TotalTally + levelScore;
		PlayerPrefs.SetInt("PlayerPoints", newPlayerScore);
		guiTotalPointsTextMesh.text = RuntimeServices.op_Addition(string.Empty, TotalTally);
		PlayerPrefs.SetInt("MusicStartTime", 0);
		yield return new WaitForSeconds(0.5F);
		StartTally = true;
	}

	public virtual void Update()
	{
		if(StartTally)
		{
			if(!ScoreTallyComplete)
			{
				if(!audio.isPlaying)
				{
					audio.Play();
				} 
				// Each step adds 500, at most once per frame. When the tally passes levelScore,
				// the else branch writes the exact score. For levelScore 1200 the display shows
				// 500, 1000 and 1500, then 1200 on the next frame. For a score of 0 it shows 500
				// for one frame, then 0.
				if(ScoreTally <= levelScore)
				{
					if(Time.time > ScoreTallyUpdate)
					{
						ScoreTallyUpdate = Time.time + TallyRate;
						ScoreTally = ScoreTally + 500;
						guiLevelPointsTextMesh.text = RuntimeServices.op_Addition(string.Empty, ScoreTally);
					}
				}
				else
				{
					// Runs once, because it sets ScoreTallyComplete. Invaders always earns 50
					// coins; rings and range earn 25 only at a score of 20000 or more.
					CurrentCoins = PlayerPrefs.GetInt("PlayerCoins");
					if(Invaders)
					{
						CurrentCoins = CurrentCoins+50;
						GoldTextNumber.text = "50";
						ShowGoldBonus();
					}
					if(Rings && levelScore >= 20000)
					{
						CurrentCoins = CurrentCoins+25;
						GoldTextNumber.text = "25";
						ShowGoldBonus();
					}
					if(Range && levelScore >= 20000)
					{
						CurrentCoins = CurrentCoins+25;
						GoldTextNumber.text = "25";
						ShowGoldBonus();
					}					
					audio.Stop();
					guiLevelPointsTextMesh.text = RuntimeServices.op_Addition(string.Empty, levelScore);
					ScoreTallyComplete = true;
					// The best score is per scene, keyed by the loaded scene name plus "Points". A
					// new or first best sets NewBestScore, which later decides whether the Submit
					// controls appear.
					string LevelPrefsName = RuntimeServices.op_Addition(LevelManager.CurrentPrefsLevel, "Points");
					if(!PlayerPrefs.HasKey(LevelPrefsName))
					{
						PlayerPrefs.SetInt(LevelPrefsName, levelScore);
						NewBestScore = true;
					}
					else if(levelScore > PlayerPrefs.GetInt(LevelPrefsName))
					{
						PlayerPrefs.SetInt(LevelPrefsName, levelScore);		
						NewBestScore = true;
					}
					guiLevelPointsTextMeshBest.text = RuntimeServices.op_Addition(string.Empty, PlayerPrefs.GetInt(LevelPrefsName));
				}
			}
			// The same count-up for the total, in steps of 1000 from the old total. It begins only
			// once the score tally is complete.
			if(!TotalTallyComplete && ScoreTallyComplete)
			{
				if(!audio.isPlaying)
				{
					audio.Play();
				}
				if(TotalTally <= newPlayerScore)
				{
					if(Time.time > TotalTallyUpdate)
					{
						TotalTallyUpdate = Time.time + TallyRate;
						TotalTally = TotalTally + 1000;
						guiTotalPointsTextMesh.text = RuntimeServices.op_Addition(string.Empty, TotalTally);
					}
				}
				else
				{
					audio.Stop();
					guiTotalPointsTextMesh.text = RuntimeServices.op_Addition(string.Empty, newPlayerScore);
					TotalTallyComplete = true;
				}
			}
			// Runs once. The medal comes from levelScore: below 20000 is bronze, 20000 to 24999
			// silver, 25000 and above gold, and exactly one branch matches. The value under the
			// currentLevel key is raised to 2, 3 or 4 and never lowered. LevelLoadDoor treats any
			// value above 0 as unlocked.
			if(TotalTallyComplete && !CoinComplete)
			{
				audio.PlayOneShot(RewardSound);
				if(levelScore < 20000)
				{
					CoinObject.renderer.material = BronzeMaterial;
					if(PlayerPrefs.GetInt(LevelLoadDoor.currentLevel) < 2)
					{
						PlayerPrefs.SetInt(LevelLoadDoor.currentLevel, 2);
					}
					// Texture index 0, 1 or 2 follows the medal; the eye uses index 1 only for
					// gold.
					RobotoHeadObject.renderer.materials[FaceMaterialID].mainTexture = FaceTextures[0];
					RobotoEyeObject.renderer.materials[EyeMaterialID].mainTexture = EyeTextures[0];
				}
				if(levelScore>= 20000 && levelScore < 25000)
				{
					CoinObject.renderer.material = SilverMaterial;
					if(PlayerPrefs.GetInt(LevelLoadDoor.currentLevel) < 3)
					{
						PlayerPrefs.SetInt(LevelLoadDoor.currentLevel, 3);
					}
					RobotoHeadObject.renderer.materials[FaceMaterialID].mainTexture = FaceTextures[1];
					RobotoEyeObject.renderer.materials[EyeMaterialID].mainTexture = EyeTextures[0];
				}
				if(levelScore >= 25000)
				{
					CoinObject.renderer.material = GoldMaterial;
					if(PlayerPrefs.GetInt(LevelLoadDoor.currentLevel) < 4)
					{
						PlayerPrefs.SetInt(LevelLoadDoor.currentLevel, 4);
					}
					RobotoHeadObject.renderer.materials[FaceMaterialID].mainTexture = FaceTextures[2];
					RobotoEyeObject.renderer.materials[EyeMaterialID].mainTexture = EyeTextures[1];
				}
				NextButton.SendMessage("MakeVisible");
				RetryButton.SendMessage("MakeVisible");
				// The leaderboard controls and the achievement checks run only on iPhone, and only
				// once the user has approved the service.
				if(Application.platform == RuntimePlatform.IPhonePlayer && OpenFeint.hasUserApprovedFeint)
				{
					ShowLeaderboardButtons();
				}
				CoinComplete = true;
			}
		}
	}

	public virtual void ShowLeaderboardButtons()
	{
		// Both achievement checks run before the controls are shown.
		GetScoreAchievements();
		GetDoorAchievements();
		if(NewBestScore)
		{
			SubmitButton.active = true;
			SubmitText.active = true;
		}
		LeaderBoardButton.active = true;
		LeaderText.active = true;
		BoardText.active = true;
	}

	/// <summary>
	/// Sums 33 keys: 3 for world 0 and 10 each for worlds 1 to 3, with missing keys read as 0. The
	/// highest value the code shown writes is 4, so 132 (33 × 4) is reached only when every one of
	/// these keys holds 4.
	/// </summary>
	public virtual void GetDoorAchievements()
	{
		int AchievementPoints = 0;
		int LevelPrefsPoints = 0;
		string levelKey = null;
		for(int a = 0; a < 3; a++)
		{
			levelKey = RuntimeServices.op_Addition("Level0-", a + 1);
			LevelPrefsPoints = PlayerPrefs.GetInt(levelKey);
			AchievementPoints = AchievementPoints + LevelPrefsPoints;
		}
		for(int a = 0; a < 10; a++)
		{
			levelKey = RuntimeServices.op_Addition("Level1-", a + 1);
			LevelPrefsPoints = PlayerPrefs.GetInt(levelKey);
			AchievementPoints = AchievementPoints + LevelPrefsPoints;
		}
		for(int a = 0; a < 10; a++)
		{
			levelKey = RuntimeServices.op_Addition("Level2-", a + 1);
			LevelPrefsPoints = PlayerPrefs.GetInt(levelKey);
			AchievementPoints = AchievementPoints + LevelPrefsPoints;
		}
		for(int a = 0; a < 10; a++)
		{
			levelKey = RuntimeServices.op_Addition("Level3-", a + 1);
			LevelPrefsPoints = PlayerPrefs.GetInt(levelKey);
			AchievementPoints = AchievementPoints + LevelPrefsPoints;
		}
		if(AchievementPoints == 132)
		{
			SendAchievement("1067702");
		}
	}

	/// <summary>
	/// The thresholds are not exclusive: a total of 600000 sends three achievements. No record of
	/// earlier sends is kept here, so they are sent each time this check runs.
	/// </summary>
	public virtual void GetScoreAchievements()
	{
		if(newPlayerScore >= 100000)
		{
			SendAchievement("1008132");
		}
		if(newPlayerScore >= 250000)
		{
			SendAchievement("1008142");
		}
		if(newPlayerScore >= 500000)
		{
			SendAchievement("1008152");
		}
		if(newPlayerScore >= 1000000)
		{
			SendAchievement("1008162");
		}
		if(newPlayerScore >= 5000000)
		{
			SendAchievement("1008172");
		}
	}

	/// <summary>
	/// On iPhone the ID string is passed as is. On Android it is parsed to an int and sent to an
	/// object named AndroidOpenFeint, if one exists. On other platforms nothing is sent.
	/// </summary>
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

	/// <summary>
	/// Saves CurrentCoins on every call, so bonuses added before each call build on each other.
	/// </summary>
	public virtual void ShowGoldBonus()
	{
		GoldNumber.renderer.enabled = true;
		GoldX.renderer.enabled = true;
		GoldCoin.renderer.enabled = true;
		GoldNumber.animation.Play();
		GoldNumber.audio.Play();
		PlayerPrefs.SetInt("PlayerCoins", CurrentCoins);
	}

	/// <summary>
	/// Uses its own key, the level name plus " BestScore", and raises it to
	/// PlayerControl.CurrentLevelPoints only when that is higher or the key is absent.
	/// </summary>
	public virtual void SetLevelHighScores()
	{					
		string levelString = MapButton.currentPrefsLevel;
		string levelScoreString = RuntimeServices.op_Addition(levelString, " BestScore");
		if(PlayerPrefs.HasKey(levelScoreString))
		{
			if(PlayerPrefs.GetInt(levelScoreString) < PlayerControl.CurrentLevelPoints)
			{
				PlayerPrefs.SetInt(levelScoreString, PlayerControl.CurrentLevelPoints);
			}
		}
		else
		{
			PlayerPrefs.SetInt(levelScoreString, PlayerControl.CurrentLevelPoints);
		}
	}

	public virtual void Main()
	{
	}
}
