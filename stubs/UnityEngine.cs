// Stand-in for the Unity engine, which can't be had here. It holds only the members that the game's
// scripts call, each doing plain work, and Engine, the frame loop that a host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static implicit operator bool(Object unityObject) => (object)unityObject != null;
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool active = true;
		internal List<Component> components = new List<Component>();

		/// <summary>
		/// Made in the scene that is loaded, with a Transform and the given components.
		/// </summary>
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Engine.scene.Add(this);
			AddComponent(typeof(Transform));
			foreach(Type type in components)
			{
				AddComponent(type);
			}
		}

		public Transform transform => (Transform)GetComponent(typeof(Transform));
		public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));
		public Collider collider => (Collider)GetComponent(typeof(Collider));
		public Animation animation => (Animation)GetComponent(typeof(Animation));
		public AudioSource audio => (AudioSource)GetComponent(typeof(AudioSource));
		public GUIText guiText => (GUIText)GetComponent(typeof(GUIText));

		public static GameObject Find(string name) => Engine.scene.FirstOrDefault(o => o.active && o.name == name);

		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(o => o.active && o.tag == tag).ToArray();

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			// As in a scene file, a string field that is not set holds an empty string, not null.
			foreach(FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if(field.FieldType == typeof(string) && field.GetValue(component) == null)
				{
					field.SetValue(component, string.Empty);
				}
			}
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		/// <summary>
		/// Calls the method on each script of this object, passing the value where it takes one.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach(MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray())
			{
				received |= Engine.Call(script, methodName, value);
			}
			if(!received)
			{
				Console.WriteLine("SendMessage " + methodName + " has no receiver!");
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;
		public Renderer renderer => gameObject.renderer;
		public Collider collider => gameObject.collider;
		public Animation animation => gameObject.animation;
		public AudioSource audio => gameObject.audio;
		public GUIText guiText => gameObject.guiText;

		public Component GetComponent(Type type) => gameObject.GetComponent(type);

		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
	}

	public class MonoBehaviour : Component
	{
		public bool useGUILayout = true;
		internal bool awoken;
		internal bool started;

		public static void print(object message) => Console.WriteLine(message);
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 position;
	}

	public class Collider : Component
	{
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = { new Material() };

		public Material material
		{
			get => materials[0];
			set => materials[0] = value;
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Texture : Object
	{
	}

	public class Animation : Component
	{
		public string lastPlayed;

		public bool Play(string animation = "Default")
		{
			lastPlayed = animation;
			return true;
		}
	}

	public class AudioSource : Component
	{
		public bool isPlaying;

		public void Play() => isPlaying = true;

		public void Stop() => isPlaying = false;

		public void PlayOneShot(AudioClip clip)
		{
		}
	}

	public class AudioClip : Object
	{
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class GUIText : Component
	{
		public string text;
	}

	public class GUIStyle
	{
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}

	public static class Mathf
	{
		public static int FloorToInt(float f) => (int)Math.Floor(f);

		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0F, 1F);
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime = 0.02F;
	}

	public enum RuntimePlatform
	{
		WindowsPlayer,
		IPhonePlayer,
		Android
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	/// <summary>
	/// The saved values, kept in memory; a missing key reads as 0, 0 or "".
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> store = new Dictionary<string, object>();

		static T Get<T>(string key, T missing) => store.TryGetValue(key, out object value) && value is T found ? found : missing;

		public static int GetInt(string key) => Get(key, 0);
		public static float GetFloat(string key) => Get(key, 0F);
		public static string GetString(string key) => Get(key, string.Empty);
		public static void SetInt(string key, int value) => store[key] = value;
		public static void SetFloat(string key, float value) => store[key] = value;
		public static void SetString(string key, string value) => store[key] = value;
		public static bool HasKey(string key) => store.ContainsKey(key);
		public static void DeleteAll() => store.Clear();
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static string loadedLevelName;

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name) => Engine.levelToLoad = name;
	}

	public static class GUI
	{
		public static bool Button(Rect position, string text) => Engine.click is Vector2 click && position.Contains(click);
	}

	/// <summary>
	/// The engine's frame loop, for the host. Boot builds the first scene with the host's builder;
	/// each Frame calls Awake, then Start, on new scripts, then Update, steps the coroutines, calls
	/// OnGUI, advances Time.time by deltaTime and carries out a LoadLevel.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal static string levelToLoad;
		static Action<string> builder;
		static List<Coroutine> coroutines = new List<Coroutine>();

		/// <summary>
		/// Where the host clicks in the next frame, for GUI.Button.
		/// </summary>
		public static Vector2? click;

		class Coroutine
		{
			public IEnumerator steps;
			public MonoBehaviour script;
			public float resumeTime;
		}

		public static void Boot(Action<string> sceneBuilder, string level)
		{
			builder = sceneBuilder;
			levelToLoad = level;
			LoadScene();
		}

		public static void Frame()
		{
			CallEach("Awake", script => !script.awoken && (script.awoken = true));
			CallEach("Start", script => !script.started && (script.started = true));
			CallEach("Update", script => script.started);
			foreach(Coroutine coroutine in coroutines.ToArray())
			{
				if(coroutine.resumeTime <= Time.time && coroutine.script.gameObject.active)
				{
					Step(coroutine);
				}
			}
			CallEach("OnGUI", script => script.started);
			click = null;
			Time.time += Time.deltaTime;
			if(levelToLoad != null)
			{
				LoadScene();
			}
		}

		static void LoadScene()
		{
			scene.Clear();
			coroutines.Clear();
			Application.loadedLevelName = levelToLoad;
			levelToLoad = null;
			builder(Application.loadedLevelName);
		}

		static void CallEach(string methodName, Func<MonoBehaviour, bool> when)
		{
			foreach(GameObject gameObject in scene.ToArray())
			{
				foreach(MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().ToArray())
				{
					if(gameObject.active && when(script))
					{
						Call(script, methodName);
					}
				}
			}
		}

		/// <summary>
		/// Calls the script's method of that name, if it has one; one that returns IEnumerator runs
		/// as a coroutine.
		/// </summary>
		internal static bool Call(MonoBehaviour script, string methodName, object value = null)
		{
			MethodInfo method = script.GetType().GetMethod(methodName);
			if(method == null)
			{
				return false;
			}
			object[] arguments = method.GetParameters().Length == 0 ? null : new[] { value };
			if(method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, arguments, null) is IEnumerator steps)
			{
				Step(new Coroutine { steps = steps, script = script });
			}
			return true;
		}

		static void Step(Coroutine coroutine)
		{
			coroutines.Remove(coroutine);
			if(coroutine.steps.MoveNext())
			{
				coroutine.resumeTime = Time.time + (coroutine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
				coroutines.Add(coroutine);
			}
		}
	}
}
