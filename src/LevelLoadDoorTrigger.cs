using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[System.Serializable]
public class LevelLoadDoorTrigger : MonoBehaviour
{
	private Transform LoadDoor;

	public virtual void Awake()
	{
		// The parent must carry the door script. Entering the trigger opens the door and leaving
		// it closes the door.
		LoadDoor = ((Component)this).transform.parent;
	}

	public virtual void OnTriggerEnter()
	{
		((Component)LoadDoor).SendMessage("OpenDoor");
	}

	public virtual void OnTriggerExit()
	{
		((Component)LoadDoor).SendMessage("CloseDoor");
	}
	public virtual void Main()
	{
	}
}
