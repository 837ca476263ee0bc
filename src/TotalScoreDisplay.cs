/*
 * Adds the current level's points to the static running total once at scene start and shows that
 * total in this object's GUIText.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
[System.Serializable]
public class TotalScoreDisplay : MonoBehaviour
{
	public virtual void Start()
	{
		StartGame.PlayerTotalPoints = StartGame.PlayerTotalPoints + PlayerControl.CurrentLevelPoints;
		guiText.text = RuntimeServices.op_Addition("Total Score : ", StartGame.PlayerTotalPoints);
	}
	public virtual void Main()
	{
	}
}
