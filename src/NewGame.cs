using System;
using UnityEngine;
/// <summary>
/// Sits on the new-game door, which sends NewGameSetUp when there is no save.
/// </summary>
[System.Serializable]
public class NewGame : MonoBehaviour
{
	/// <summary>
	/// Starts the save that the doors read: Continue opens the Continue door, WorldMap is the world
	/// that "LevelSelect_W" doors load, and the first level of world 1 is unlocked.
	/// </summary>
	public virtual void NewGameSetUp()
	{
		PlayerPrefs.SetInt("Continue", 1);
		PlayerPrefs.SetInt("WorldMap", 1);
		PlayerPrefs.SetInt("Level1-1", 1);
	}
	public virtual void Main()
	{
	}
}
