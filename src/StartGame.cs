using System;
using UnityEngine;
/// <summary>
/// Totals kept across levels: attempts and points.
/// </summary>
[System.Serializable]
public class StartGame : MonoBehaviour
{
	/// <summary>
	/// Starts at 1, so the first attempt of a level counts.
	/// </summary>
	public static int PlayerTotalTries = 1;
	public static int PlayerTotalPoints;
	public virtual void Main()
	{
	}
}
