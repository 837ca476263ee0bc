using System;
using UnityEngine;
/// <summary>
/// The gun range mini-game. Only its hits, which the end screen reads, are here.
/// </summary>
[System.Serializable]
public class GunRangeController : MonoBehaviour
{
	public static int Points;
	public virtual void Main()
	{
	}
}
