using System;
using UnityEngine;
/// <summary>
/// A level button. Only the level key that SetLevelHighScores reads and the end screen's
/// MakeVisible are here.
/// </summary>
[System.Serializable]
public class MapButton : MonoBehaviour
{
	public static string currentPrefsLevel;

	public virtual void MakeVisible()
	{
		renderer.enabled = true;
	}
	public virtual void Main()
	{
	}
}
