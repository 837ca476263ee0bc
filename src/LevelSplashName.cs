using System;
using UnityEngine;
using Boo.Lang.Runtime;
[System.Serializable]
public class LevelSplashName : MonoBehaviour
{
	public TextMesh GUItext;

	public virtual void Start()
	{
		// Shows the name the level select door stored before loading this splash.
		GUItext.text = LevelLoadDoor.LevelToLoadName;
	}
	public virtual void Main()
	{
	}
}
