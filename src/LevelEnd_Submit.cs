/*
 * Draws a "Submit Score" button at the inspector position and size; pressing it loads the
 * LevelSelect scene.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
[System.Serializable]
public class LevelEnd_Submit : MonoBehaviour
{
	public Vector2 pos = new Vector2(20, 40);
	public Vector2 size = new Vector2(60, 20);
	public GUIStyle customBarBG;
	private bool gamePaused = false;

	public virtual void OnGUI()
	{
		if(GUI.Button(new Rect(pos.x, pos.y, size.x, size.y), "Submit Score"))
		{
			Application.LoadLevel("LevelSelect");
		}
	}
	public virtual void Main()
	{
	}
}
