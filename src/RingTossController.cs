using System;
using UnityEngine;
/// <summary>
/// The ring toss mini-game. Only its hits, which the end screen reads, are here.
/// </summary>
[System.Serializable]
public class RingTossController : MonoBehaviour
{
	public static int Points;
	public virtual void Main()
	{
	}
}
