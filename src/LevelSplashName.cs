using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;
[System.Serializable]
public class LevelSplashName : MonoBehaviour
{
	public TextMesh GUItext;

	public virtual IEnumerator Start()
	{
		// Shows the name the level select door stored before loading this splash, then loads the
		// level it set after 2 seconds.
		GUItext.text = LevelLoadDoor.LevelToLoadName;
		yield return new WaitForSeconds(2);
		Application.LoadLevel(LevelLoadDoor.currentLevel);
	}
	public virtual void Main()
	{
	}
}
