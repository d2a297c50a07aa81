// Stand-in for the Unity engine, which cannot run here: the members that the game's scripts call,
// and Host, the engine's own part (levels and the frame loop) that the host program drives.
// Nothing is drawn; a sound prints its clip's name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {

		public string name;

		/// <summary>
		/// Removes a GameObject or a component at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) { Host.destroyed.Add(obj); }

		/// <summary>
		/// Copies a GameObject with its components and active state.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var source = (GameObject)original;
			var copy = new GameObject(source.name + "(Clone)");
			copy.SetActive(source.activeSelf);
			foreach (var component in source.components.Where(c => !(c is Transform)))
				copy.Attach((Component)component.MemberwiseClone());
			copy.transform.position = position;
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
	}

	public class Behaviour : Component {
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {}

	public class GameObject : Object {

		internal readonly List<Component> components = new List<Component>();
		private bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public Transform transform { get; private set; }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public bool activeSelf { get { return active; } }
		public void SetActive(bool value) { active = value; }

		public T AddComponent<T>() where T : Component, new() { return (T)Attach(new T()); }

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		internal Component Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour) Host.unstarted.Add(component);
			return component;
		}
	}

	/// <summary>
	/// Objects have no parents here, so position is localPosition. Angles are kept as set.
	/// </summary>
	public class Transform : Component {
		public Vector3 localPosition { get; set; }
		public Vector3 position { get { return localPosition; } set { localPosition = value; } }
		public Vector3 localEulerAngles { get; set; }
	}

	public class Material {
		public Color color;
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class AudioClip : Object {}

	public class AudioSource : Behaviour {
		public void PlayOneShot(AudioClip clip) { Console.WriteLine(clip.name); }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
		public override string ToString() { return FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})"); }
	}

	public struct Quaternion {
		public static readonly Quaternion identity = new Quaternion();
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }
		public override string ToString() { return FormattableString.Invariant($"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})"); }
	}

	public static class Mathf {

		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

		/// <summary>
		/// Eases current toward target as a critically damped spring taking about smoothTime, and
		/// stops at the target rather than pass it.
		/// </summary>
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			float dt = Time.deltaTime;
			float omega = 2f / Math.Max(0.0001f, smoothTime);
			float x = omega * dt;
			float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target;
			float temp = (currentVelocity + omega * change) * dt;
			currentVelocity = (currentVelocity - omega * temp) * decay;
			float output = target + (change + temp) * decay;
			if (target - current > 0f == output > target)
			{
				output = target;
				currentVelocity = 0f;
			}
			return output;
		}

		/// <summary>
		/// SmoothDamp along the shorter way round the circle.
		/// </summary>
		public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime)
		{
			float delta = ((target - current) % 360f + 540f) % 360f - 180f;
			return SmoothDamp(current, current + delta, ref currentVelocity, smoothTime);
		}
	}

	public enum ScreenOrientation { Portrait, Landscape, LandscapeRight }

	public static class Screen {
		// Set by the host.
		public static int width = 1280;
		public static int height = 720;
		public static ScreenOrientation orientation { get { return width >= height ? ScreenOrientation.Landscape : ScreenOrientation.Portrait; } }
	}

	public static class Time {
		public static readonly float deltaTime = Host.FrameTime;
		public static readonly float fixedDeltaTime = Host.FrameTime;
	}

	public enum KeyCode { Escape }

	public static class Input {

		internal static bool wasPressed;

		// Set by the host.
		public static Vector3 mousePosition;

		public static bool GetKey(KeyCode key) { return Host.HeldKeys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Host.MouseButton && !wasPressed; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !Host.MouseButton && wasPressed; }
	}

	/// <summary>
	/// Saved settings, kept in memory for the life of the process.
	/// </summary>
	public static class PlayerPrefs {

		private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue) { return ints.TryGetValue(key, out int value) ? value : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
	}

	public static class Application {

		// Settable by the host.
		public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

		public static string loadedLevelName { get; internal set; }

		/// <summary>
		/// Loads the level at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name) { Host.pendingLevel = name; }
	}

	public enum SystemLanguage { English, Chinese, Japanese, Korean, French, German, Italian, Russian, Portuguese, Spanish }

	/// <summary>
	/// The engine's own part, driven by the host program: levels, live objects, input and frames.
	/// </summary>
	public static class Host {

		public const float FrameTime = 0.02f;

		/// <summary>
		/// Whether the left mouse button is down, and the keys held, as the host sets them.
		/// </summary>
		public static bool MouseButton;
		public static readonly HashSet<KeyCode> HeldKeys = new HashSet<KeyCode>();

		private static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> unstarted = new List<Component>();
		internal static readonly List<Object> destroyed = new List<Object>();
		internal static string pendingLevel;

		public static IEnumerable<GameObject> Objects { get { return objects; } }

		public static IEnumerable<Component> Components { get { return objects.SelectMany(o => o.components); } }

		/// <summary>
		/// Registers the method that builds a level's objects under the level's name.
		/// </summary>
		public static void RegisterLevel(string name, Action build) { levels[name] = build; }

		/// <summary>
		/// Destroys every live object and builds the named level at once.
		/// </summary>
		public static void Load(string name)
		{
			objects.Clear();
			unstarted.Clear();
			destroyed.Clear();
			pendingLevel = null;
			Application.loadedLevelName = name;
			levels[name]();
		}

		/// <summary>
		/// One frame: Awake, then Start, for the components added since the last frame that are
		/// enabled on active objects; FixedUpdate, Update and LateUpdate for the started ones;
		/// then Destroy and a pending LoadLevel take effect.
		/// </summary>
		public static void Frame()
		{
			var starting = unstarted.Where(Enabled).ToList();
			unstarted.RemoveAll(starting.Contains);
			Call(starting, "Awake");
			Call(starting, "Start");
			var live = Components.ToList();
			foreach (string method in new[] { "FixedUpdate", "Update", "LateUpdate" }) Call(live, method);
			Input.wasPressed = MouseButton;
			foreach (var obj in destroyed)
			{
				if (obj is GameObject gameObject) objects.Remove(gameObject);
				else if (obj is Component component) component.gameObject.components.Remove(component);
			}
			destroyed.Clear();
			if (pendingLevel != null) Load(pendingLevel);
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++) Frame();
		}

		private static bool Enabled(Component component)
		{
			return component.gameObject.activeSelf && objects.Contains(component.gameObject)
				&& (!(component is Behaviour behaviour) || behaviour.enabled);
		}

		private static void Call(List<Component> components, string name)
		{
			foreach (var component in components)
			{
				if (!Enabled(component) || unstarted.Contains(component)) continue;
				var method = component.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null) method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}
	}
}
