// Stand-in for the Unity engine, which is the host and cannot be had here: only the members that
// src/ calls, plus the frame loop (Host) that the start in example/ drives in Unity's place. It is
// not Unity: nothing is rendered, no physics is simulated and no sound is played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Example")]

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Copies the original's whole object tree; a Transform gives the copy's Transform.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Copy(original as GameObject ?? ((Component)original).gameObject, null);
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return original is Transform ? copy.transform : copy;
		}

		static GameObject Copy(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(original.name);
			copy.SetActive(original.activeSelf);
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			foreach (Component component in original.components.Skip(1))
			{
				copy.components.Add(component.CopyTo(copy));
			}
			foreach (Transform child in original.transform.children)
			{
				Copy(child.gameObject, copy.transform);
			}
			return copy;
		}

		/// <summary>
		/// The object goes at the end of the frame once t seconds of scaled time have passed.
		/// </summary>
		public static void Destroy(Object obj, float t = 0)
		{
			Host.destroys.Add(((GameObject)obj, Host.time + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool kept;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			all.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		/// <summary>
		/// Calls the method, private ones too, on every script of this object, as UI events and
		/// physics callbacks do; a string value is converted to the parameter's type.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
			{
				MethodInfo method = script.GetType().GetMethod(methodName, Host.anyMember);
				if (method == null)
				{
					continue;
				}
				ParameterInfo[] parameters = method.GetParameters();
				if (value is string text && parameters.Length == 1 && parameters[0].ParameterType != typeof(string))
				{
					value = Convert.ChangeType(text, parameters[0].ParameterType, CultureInfo.InvariantCulture);
				}
				method.Invoke(script, parameters.Length == 0 ? null : new[] { value });
				received = true;
			}
			if (!received)
			{
				throw new MissingMethodException("SendMessage " + methodName + " has no receiver on " + name);
			}
		}
	}

	public class Component : Object
	{
		internal bool started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public new string name => gameObject.name;

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		/// <summary>
		/// This object's components of the type and those of all its descendants.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : Component =>
			gameObject.components.OfType<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();

		internal Component CopyTo(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			copy.started = false;
			return copy;
		}
	}

	public class MonoBehaviour : Component
	{
		/// <summary>
		/// Runs the routine to its first yield now, then on at the end of the frame its wait ends in,
		/// while this object is still in the scene and active.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Host.Step(this, routine);
		}
	}

	/// <summary>
	/// A coroutine's wait of that many seconds of scaled time.
	/// </summary>
	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Transform GetChild(int index) => children[index];

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 down => new Vector3(0, -1, 0);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 way = target - current;
			float distance = way.magnitude;
			return distance <= maxDistanceDelta ? target : current + way * (maxDistanceDelta / distance);
		}

		public override string ToString() => "(" + Host.F(x) + ", " + Host.F(y) + ", " + Host.F(z) + ")";
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		/// <summary>
		/// A turn of angle degrees about axis; no turn when the axis is zero.
		/// </summary>
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			float length = axis.magnitude;
			if (length == 0)
			{
				return identity;
			}
			double half = angle * Math.PI / 360;
			float s = (float)Math.Sin(half) / length;
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
		}

		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion turned = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(turned.x, turned.y, turned.z);
		}

		public override string ToString() => "(" + Host.F(x) + ", " + Host.F(y) + ", " + Host.F(z) + ", " + Host.F(w) + ")";
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString() => "(" + Host.F(r) + ", " + Host.F(g) + ", " + Host.F(b) + ", " + Host.F(a) + ")";
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString() => "(x " + Host.F(x) + ", y " + Host.F(y) + ", width " + Host.F(width) + ", height " + Host.F(height) + ")";
	}

	public static class Mathf
	{
		public static bool Approximately(float a, float b) => Math.Abs(a - b) <= 1e-6f * Math.Max(1f, Math.Max(Math.Abs(a), Math.Abs(b)));
		public static float Clamp01(float value) => Math.Min(Math.Max(value, 0f), 1f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random();

		/// <summary>
		/// Ints: max is excluded.
		/// </summary>
		public static int Range(int min, int max) => generator.Next(min, max);

		/// <summary>
		/// Floats: max is included.
		/// </summary>
		public static float Range(float min, float max) => min + (max - min) * (float)(generator.Next(int.MaxValue) / (double)(int.MaxValue - 1));
	}

	public static class Time
	{
		public static float timeScale = 1, deltaTime, unscaledDeltaTime, timeSinceLevelLoad;
	}

	public enum ScreenOrientation { AutoRotation, Portrait, PortraitUpsideDown }
	public enum DeviceOrientation { Portrait, PortraitUpsideDown, LandscapeLeft }
	public enum KeyCode { Escape }
	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer }

	public static class Screen
	{
		public static int width = 1080, height = 1920;
		public static ScreenOrientation orientation = ScreenOrientation.AutoRotation;
		public static bool autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true, autorotateToPortrait = true, autorotateToPortraitUpsideDown = true;
	}

	public static class Input
	{
		internal static KeyCode? pressed;

		public static bool GetKeyDown(KeyCode key) => pressed == key;
		public static DeviceOrientation deviceOrientation => Screen.height > Screen.width ? DeviceOrientation.Portrait : DeviceOrientation.LandscapeLeft;
	}

	public class Camera : Component
	{
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main => GameObject.all.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		/// <summary>
		/// An orthographic view 10 units high, centred on the camera.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = position - transform.position;
			float height = 10, width = height * rect.width * Screen.width / (rect.height * Screen.height);
			return new Vector3(p.x / width + 0.5f, p.y / height + 0.5f, p.z);
		}
	}

	/// <summary>
	/// Data only: no physics is simulated.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 angularVelocity;
		public bool useGravity = true;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Collision
	{
		public Transform transform;

		public Collision(Transform other)
		{
			transform = other;
		}
	}

	public class AudioClip : Object
	{
	}

	public class Texture2D : Object
	{
	}

	public class AudioSource : Component
	{
		public float volume = 1;
		public AudioClip clip;
		public bool loop;
		bool paused;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Debug.Log("play " + clip?.name + " at volume " + Host.F(volume));
		}

		public void Pause()
		{
			paused = isPlaying;
			isPlaying = false;
		}

		public void UnPause()
		{
			isPlaying |= paused;
			paused = false;
		}
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	/// <summary>
	/// Plays through its states in order on scaled time, each for its length; the last one stays.
	/// </summary>
	public class Animator : Component
	{
		public string[] states = new string[0];
		public float[] lengths = new float[0];
		internal string state;
		float time;

		public void Play(string stateName)
		{
			state = stateName;
			time = 0;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);

		void Start()
		{
			if (states.Length > 0)
			{
				Play(states[0]);
			}
		}

		void Update()
		{
			time += Time.deltaTime;
			int index = Array.IndexOf(states, state);
			if (index >= 0 && index + 1 < states.Length && time >= lengths[index])
			{
				Play(states[index + 1]);
			}
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string state;

		public AnimatorStateInfo(string state)
		{
			this.state = state;
		}

		public bool IsName(string name) => state == name;
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

		public static void LoadLevel(int index)
		{
			Host.levelToLoad = index;
		}

		public static void Quit()
		{
			Host.quit = true;
			Debug.Log("quit");
		}

		public static void OpenURL(string url)
		{
			Debug.Log("open " + url);
		}
	}

	/// <summary>
	/// Kept in PlayerPrefs.txt in the working folder, so the values survive a restart.
	/// </summary>
	public static class PlayerPrefs
	{
		const string path = "PlayerPrefs.txt";
		static Dictionary<string, int> saved;

		static Dictionary<string, int> values => saved ??= File.Exists(path)
			? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
			: new Dictionary<string, int>();

		public static bool HasKey(string key) => values.ContainsKey(key);
		public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;

		public static void SetInt(string key, int value)
		{
			values[key] = value;
			File.WriteAllLines(path, values.Select(pair => pair.Key + "=" + pair.Value));
		}
	}

	public static class QualitySettings
	{
		internal static int level;

		public static void SetQualityLevel(int index)
		{
			level = index;
		}
	}

	public static class SystemInfo
	{
		/// <summary>
		/// This machine's memory in MB.
		/// </summary>
		public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
	}

	public static class Resources
	{
		public static void UnloadUnusedAssets()
		{
			Debug.Log("unloaded unused assets");
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	/// <summary>
	/// The host's side: Unity's frame loop and level loading, driven by the start.
	/// </summary>
	public static class Host
	{
		internal const BindingFlags anyMember = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static List<(GameObject obj, float when)> destroys = new List<(GameObject, float)>();
		internal static List<(MonoBehaviour owner, IEnumerator routine, float when)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
		internal static int? levelToLoad;
		internal static float time;
		public static Action<int> buildLevel;
		public static bool quit;

		/// <summary>
		/// One frame: time advances, Start runs once on each active script before its first
		/// Update, Update on each active script, then the due coroutines, the due destroys and a
		/// pending level load.
		/// </summary>
		public static void Frame(float seconds)
		{
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.timeSinceLevelLoad += Time.deltaTime;
			time += Time.deltaTime;
			foreach (Component component in Active().Where(c => !c.started))
			{
				component.started = true;
				Call(component, "Start");
			}
			foreach (Component component in Active().Where(c => c.started))
			{
				if (component.gameObject.activeInHierarchy)
				{
					Call(component, "Update");
				}
			}
			foreach (var due in coroutines.Where(c => c.when <= time).ToList())
			{
				coroutines.Remove(due);
				if (Active().Contains(due.owner))
				{
					Step(due.owner, due.routine);
				}
			}
			foreach (var due in destroys.Where(d => d.when <= time).ToList())
			{
				destroys.Remove(due);
				Remove(due.obj);
			}
			Input.pressed = null;
			if (levelToLoad is int level)
			{
				Load(level);
			}
		}

		/// <summary>
		/// Destroys every object not kept by DontDestroyOnLoad and has the start build the level.
		/// </summary>
		public static void Load(int level)
		{
			levelToLoad = null;
			foreach (GameObject root in GameObject.all.Where(g => g.transform.parent == null && !g.kept).ToList())
			{
				Remove(root);
			}
			Application.loadedLevel = level;
			Time.timeSinceLevelLoad = 0;
			buildLevel(level);
		}

		/// <summary>
		/// Runs a coroutine to its next yield and keeps it until its wait ends.
		/// </summary>
		internal static void Step(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				coroutines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
			}
		}

		static List<Component> Active() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();

		static void Remove(GameObject obj)
		{
			obj.transform.parent = null;
			foreach (Transform t in obj.transform.GetComponentsInChildren<Transform>())
			{
				GameObject.all.Remove(t.gameObject);
			}
		}

		/// <summary>
		/// A script's exception is printed and the frame goes on, as in Unity.
		/// </summary>
		static void Call(Component component, string method)
		{
			try
			{
				component.GetType().GetMethod(method, anyMember, Type.EmptyTypes)?.Invoke(component, null);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
			}
		}

		internal static string F(float value) => value.ToString("0.###", CultureInfo.InvariantCulture);
	}
}
