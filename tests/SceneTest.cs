using System;
using UnityEngine;
using Xunit;

// The scripts share static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a cleared save and builds its scene in code, as the example does.
/// </summary>
public abstract class SceneTest
{
	protected GameObject trigger;

	protected SceneTest()
	{
		PlayerPrefs.DeleteAll();
		Application.platform = RuntimePlatform.WindowsPlayer;
		OpenFeint.hasUserApprovedFeint = false;
		OpenFeint.unlockedAchievements.Clear();
	}

	/// <summary>
	/// Builds the scene at time 0 and runs its first frame; a level that it loads later is left empty.
	/// </summary>
	protected static void Load(string level, Action build)
	{
		Time.time = 0;
		Engine.Boot(name => { if(name == level) build(); }, level);
		Engine.Frame();
	}

	protected static void Frames(int count)
	{
		for(int frame = 0; frame < count; frame++)
		{
			Engine.Frame();
		}
	}

	protected LevelLoadDoor Door(string levelToLoad)
	{
		GameObject door = new GameObject("Door", typeof(AudioSource));
		LevelLoadDoor script = door.AddComponent<LevelLoadDoor>();
		script.LevelToLoad = levelToLoad;
		script.LockMesh = new GameObject("LockMesh", typeof(Renderer), typeof(Animation));
		script.DoorMesh = new GameObject("DoorMesh", typeof(Animation));
		trigger = new GameObject("DoorTrigger", typeof(LevelLoadDoorTrigger));
		trigger.transform.parent = door.transform;
		return script;
	}

	/// <summary>
	/// The player walks into the door's trigger, then into the door; a load takes effect.
	/// </summary>
	protected void Enter(LevelLoadDoor door)
	{
		trigger.SendMessage("OnTriggerEnter");
		door.SendMessage("OnTriggerEnter");
		Engine.Frame();
	}
}
