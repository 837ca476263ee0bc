/*
 * A door that a child trigger opens and closes, and that loads a scene when the player then walks
 * into it. Level select doors open only if the level is unlocked in PlayerPrefs, or if the door is
 * a new game or continue door. Doors inside a level always open, unlock the next level and tell
 * RunTimeScripts to save the time. The statics currentLevel and LevelToLoadName carry the chosen
 * level to the splash scene and the score screen.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
[System.Serializable]
public class LevelLoadDoor : MonoBehaviour
{
	public string LevelToLoad;
	public string LevelToLoadScreenName;
	public string LevelToUnlock;
	public int LeaderBoardID = 0;
	public bool NewGame = false;
	public bool NewGameUnlockedAll = false;
	public bool Continue = false;
	public bool LevelSelectDoor = false;
	public GameObject DoorMesh;
	public GameObject LockMesh;
	public static string currentLevel;
	public static string LevelToLoadName;
	/// <summary>
	/// Set by OpenDoor and cleared by CloseDoor; OnTriggerEnter loads a scene only while it is set.
	/// </summary>
	private bool DoorActive = false;
	private bool ContinueOpen = false;
	private GameObject player;
	private GameObject RunTimeScripts;

	public virtual void Awake()
	{
		// A level select door hides its lock if the level value is above 0, if it is the new game
		// door, or if a continue door finds a "Continue" key. Doors inside a level never show the
		// lock.
		if(LevelSelectDoor)
		{
			if(Continue)
			{
				if(!PlayerPrefs.HasKey("Continue"))
				{
					ContinueOpen = false;
				}
				else
				{
					ContinueOpen = true;
					LockMesh.renderer.enabled = false;
				}
			}
			if(Continue)
			{
				if(PlayerPrefs.GetInt("Continue") == 1)
				{
					ContinueOpen = true;
				}
			}
			if(PlayerPrefs.GetInt(LevelToLoad) > 0)
			{	
				LockMesh.renderer.enabled = false;
			}
			if(NewGame)
			{
				LockMesh.renderer.enabled = false;
			}
		}
		else
		{
			LockMesh.renderer.enabled = false;
		}
		if(GameObject.Find("Player"))
		{	
			player = GameObject.Find("Player");
		}
		if(GameObject.Find("RunTimeScripts"))
		{	
			RunTimeScripts = GameObject.Find("RunTimeScripts");
		}
		DoorActive = false;
	}

	public virtual void OnTriggerEnter()
	{
		if(DoorActive)
		{
			if(LevelSelectDoor)
			{
				if(NewGame)
				{	
					// With no "Continue" key, this object gets the NewGameSetUp message and the
					// first world select loads; otherwise the door loads its own LevelToLoad.
					if(!PlayerPrefs.HasKey("Continue"))
					{
						gameObject.SendMessage("NewGameSetUp");
						Application.LoadLevel("LevelSelect_W1");
					}
					else
					{
						Application.LoadLevel(LevelToLoad);
					}
				}
				else
				{
					PlayerPrefs.SetInt("LeaderBoardID", LeaderBoardID);
					PlayerPrefs.SetInt("MusicStartTime", 0);
					LevelToLoadName = LevelToLoadScreenName;
					// With WorldMap 2 this becomes "LevelSelect_W2". The field itself is changed,
					// so the suffix stays for this door from then on.
					if(LevelToLoad == "LevelSelect_W")
					{
						LevelToLoad = RuntimeServices.op_Addition(LevelToLoad, PlayerPrefs.GetInt("WorldMap"));
					}
					currentLevel = LevelToLoad;
					// Goes through LevelSplash, which shows LevelToLoadName and loads currentLevel
					// after 2 seconds.
					Application.LoadLevel("LevelSplash");
				}
			}
			else
			{
				if(LevelToUnlock != string.Empty)
				{
					// Raised only from 0 to 1, so medal values of 2 to 4 written by the score
					// screen are kept.
					if(PlayerPrefs.GetInt(LevelToUnlock) == 0)
					{
						PlayerPrefs.SetInt(LevelToUnlock, 1);
					}
				}
				PlayerControl.Halfway = false;
				// CalculateTime writes the time values that the results screen reads, and it must
				// run before the next scene loads.
				RunTimeScripts.SendMessage("CalculateTime");
				Application.LoadLevel(LevelToLoad);
			}
		}
	}

	public virtual void OpenDoor()
	{
		if(LevelSelectDoor)
		{
			// A door opens if its level is unlocked or it is a new game, open continue or
			// unlock-all door.
			if(PlayerPrefs.GetInt(LevelToLoad) > 0 || NewGame || ContinueOpen || NewGameUnlockedAll)
			{
				DoorActive = true;
				if(DoorMesh != null)
				{
					DoorMesh.animation.Play("DoorOpen");
				}
			}
		}
		else
		{
			LevelManager.player.SendMessage("ShowGears");
			if(LockMesh != null)
			{
				LockMesh.animation.Play();
			}
			DoorActive = true;
			if(DoorMesh != null)
			{
				DoorMesh.animation.Play("DoorOpen");
			}
			audio.Play();
		}
	}

	public virtual void TurnOffLock()
	{
		LockMesh.renderer.enabled = false;
	}

	public virtual void CloseDoor()
	{
		if(DoorActive)
		{
			DoorActive = false;
			if(DoorMesh != null)
			{
				DoorMesh.animation.Play("DoorClose");
			}
		}
	}
	public virtual void Main()
	{
	}
}
