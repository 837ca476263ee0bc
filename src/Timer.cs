using System;
using UnityEngine;
/// <summary>
/// The level countdown. Only the time left, which LevelManager reads, is here.
/// </summary>
[System.Serializable]
public class Timer : MonoBehaviour
{
	public static float timeLeft;
	public virtual void Main()
	{
	}
}
