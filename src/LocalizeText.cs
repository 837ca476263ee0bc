/*
 * Holds, as inspector fields, a text mesh and the ID of its string; it has no behaviour of its
 * own.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
[System.Serializable]
public class LocalizeText : MonoBehaviour
{
	public TextMesh TextObject;
	public string StringID;
	public virtual void Main()
	{
	}
}
