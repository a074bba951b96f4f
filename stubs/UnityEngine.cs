// Stand-in for the Unity engine: only the members that the game's scripts, example/ and tests/ call.
// Unity runs the frames by itself; here the host calls Engine.RunFrame and lays out each scene from
// SceneManager.sceneLoaded. Nothing is drawn: sounds and logs are printed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
using ChartboostSDK;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// As in Unity, a destroyed object tests false.
		public static implicit operator bool (Object exists) => exists is not null && !exists.destroyed;

		/// <summary>
		/// Only GameObjects can be destroyed in this stub, since RunFrame casts each entry to
		/// GameObject, unlike Unity, which also destroys components and assets.
		/// </summary>
		public static void Destroy (Object obj, float t = 0f) => Engine.destroys.Add ((Time.time + t, obj));

		public static void DontDestroyOnLoad (Object target) => ((GameObject)target).kept = true;
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool kept;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			Engine.objects.Add (this);
		}

		public bool activeSelf { get; private set; } = true;
		public GameObject gameObject => this;
		/// <summary>
		/// In this stub, SetActive only flips the flag, unlike Unity, which also calls OnEnable or
		/// OnDisable.
		/// </summary>
		public void SetActive (bool value) => activeSelf = value;
		public bool CompareTag (string tag) => this.tag == tag;
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public T AddComponent<T> () where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add (component);
			(component as MonoBehaviour)?.Call ("Awake");
			return component;
		}

		// Calls the method of that name, private ones too, on each MonoBehaviour of the object.
		public void SendMessage (string methodName, object value = null)
		{
			foreach (var behaviour in components.OfType<MonoBehaviour> ().ToList ())
				behaviour.Call (methodName, value);
		}

		public static GameObject FindGameObjectWithTag (string tag) =>
			Engine.objects.Find (o => o.activeSelf && o.tag == tag);

		internal void Remove ()
		{
			destroyed = true;
			components.ForEach (c => c.destroyed = true);
			Engine.objects.Remove (this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public static void print (object message) => Console.WriteLine (message);

		internal void Call (string methodName, object value = null)
		{
			var method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke (this, method.GetParameters ().Length == 0 ? null : new[] { value });
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public void PlayOneShot (AudioClip clip) => MonoBehaviour.print ("[sound] " + gameObject.name + " plays " + clip.name);
		public void Play () => MonoBehaviour.print ("[sound] " + gameObject.name + " plays its own clip");
	}

	public class Collider : Component { }

	public class Collision
	{
		public GameObject gameObject;
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();
		/// <summary>
		/// Prefs live only in memory here and last until Engine.Reset, unlike Unity, which saves
		/// them between runs.
		/// </summary>
		public static int GetInt (string key, int defaultValue = 0) => ints.TryGetValue (key, out var value) ? value : defaultValue;
		public static void SetInt (string key, int value) => ints[key] = value;
	}

	public static class Time
	{
		internal static float time;
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public static class Mathf
	{
		public static int FloorToInt (float f) => (int)Math.Floor (f);
		public static float Round (float f) => (float)Math.Round (f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();
		public static int Range (int min, int max) => random.Next (min, max);
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute (string header) { }
	}

	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute (float height) { }
	}

	// The host's side of the engine: what Unity itself does each frame.
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<(float due, Object obj)> destroys = new List<(float, Object)> ();
		internal static readonly List<Action> nextFrame = new List<Action> ();

		// One frame of the given length: Start where due, then Update, then the Destroys that fell due.
		public static void RunFrame (float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			var answers = nextFrame.ToList ();
			nextFrame.Clear ();
			answers.ForEach (answer => answer ());
			var behaviours = objects.Where (o => o.activeSelf).SelectMany (o => o.components).OfType<MonoBehaviour> ().ToList ();
			foreach (var behaviour in behaviours.Where (b => !b.started)) {
				behaviour.started = true;
				behaviour.Call ("Start");
			}
			behaviours.ForEach (b => b.Call ("Update"));
			foreach (var due in destroys.Where (d => d.due <= Time.time + 0.001f).ToList ()) {
				destroys.Remove (due);
				((GameObject)due.obj).Remove ();
			}
		}

		// A fresh process: no objects, no saved prefs, no cached ads.
		public static void Reset ()
		{
			objects.Clear ();
			destroys.Clear ();
			nextFrame.Clear ();
			PlayerPrefs.ints.Clear ();
			Time.time = 0f;
			Time.timeScale = 1f;
			Advertisement.initialized = false;
			Chartboost.cached.Clear ();
			RewardBasedVideoAd.instance = null;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		// Set by the host: the build's scenes, and what lays out a scene once it is loaded.
		public static string[] scenesInBuild = new string[0];
		public static Action<Scene> sceneLoaded;
		static Scene active;

		public static Scene GetActiveScene () => active;

		public static void LoadScene (string sceneName) => LoadScene (Array.IndexOf (scenesInBuild, sceneName));

		public static void LoadScene (int sceneBuildIndex)
		{
			var scene = new Scene { name = scenesInBuild[sceneBuildIndex], buildIndex = sceneBuildIndex };
			// This stub swaps scenes at once within the call, unlike Unity, whose LoadScene
			// completes on the next frame.
			Engine.objects.Where (o => !o.kept).ToList ().ForEach (o => o.Remove ());
			active = scene;
			Time.timeSinceLevelLoad = 0f;
			sceneLoaded?.Invoke (scene);
		}
	}
}
