using System;
using UnityEngine;
using Boo.Lang.Runtime;
/// <summary>
/// The player. Only the statics that the level scripts read and the gears display are here.
/// </summary>
[System.Serializable]
public class PlayerControl : MonoBehaviour
{
	public static bool Halfway;
	public static float TotalGears;
	public static int CurrentLevelPoints;

	/// <summary>
	/// Sent by an exit door when it opens.
	/// </summary>
	public virtual void ShowGears()
	{
		guiText.text = RuntimeServices.op_Addition("Gears : ", TotalGears);
	}
	public virtual void Main()
	{
	}
}
