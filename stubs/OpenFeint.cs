// Stand-in for OpenFeint, the achievement and leaderboard service, and for the object
// "AndroidOpenFeint" of its Android plug-in. The service is not rebuilt: achievements are kept in a
// list and printed.
using System;
using System.Collections.Generic;
using UnityEngine;

public class OpenFeint
{
	/// <summary>
	/// False unless the host sets it.
	/// </summary>
	public static bool hasUserApprovedFeint = false;
	public static List<string> unlockedAchievements = new List<string>();

	public static void UnlockAchievement(string achievementId)
	{
		unlockedAchievements.Add(achievementId);
		Console.WriteLine("OpenFeint: achievement " + achievementId + " unlocked");
	}
}

[System.Serializable]
public class AndroidOpenFeint : MonoBehaviour
{
	public virtual void PostAchievement(int achievementId)
	{
		OpenFeint.UnlockAchievement(achievementId.ToString());
	}
}
