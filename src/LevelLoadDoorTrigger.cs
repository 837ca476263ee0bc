/*
 * Forwards this trigger's enter and exit to the parent door as OpenDoor and CloseDoor messages.
 */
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
		LoadDoor = transform.parent;
	}

	public virtual void OnTriggerEnter()
	{
		LoadDoor.SendMessage("OpenDoor");
	}

	public virtual void OnTriggerExit()
	{
		LoadDoor.SendMessage("CloseDoor");
	}
	public virtual void Main()
	{
	}
}
