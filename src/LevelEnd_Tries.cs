/*
 * Shows the total attempt count once when the scene starts, then resets the count to 1.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
[System.Serializable]
public class LevelEnd_Tries : MonoBehaviour
{
	public virtual void Start()
	{
		guiText.text = RuntimeServices.op_Addition("Total Attempts : ", StartGame.PlayerTotalTries);
		StartGame.PlayerTotalTries = 1;
	}
	public virtual void Main()
	{
	}
}
