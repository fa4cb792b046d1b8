// Stand-in for the Unity engine: the API that the scripts call and the player's frame loop, with no physics, rendering or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using N = System.Numerics;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		public static Action<string> loader;
		internal static string mPending;
		static List<(MonoBehaviour owner, IEnumerator routine, int frame)> mRoutines = new List<(MonoBehaviour, IEnumerator, int)>();

		public static void Load(string scene)
		{
			objects.Clear();
			mRoutines.Clear();
			Application.loadedLevelName = scene;
			loader(scene);
		}

		public static void Frame()
		{
			foreach (var b in Running().Where(b => !b.started))
			{
				b.started = true;
				if (b.Send("Start") is IEnumerator routine)
					b.StartCoroutine(routine);
			}
			foreach (var b in Running().Where(b => b.started))
				b.Send("Update");
			// FixedUpdate runs once per frame here, after Update; Unity runs it on a fixed
			// timestep, before Update, zero or more times a frame.
			foreach (var b in Running().Where(b => b.started))
				b.Send("FixedUpdate");
			// A coroutine resumes once per frame whatever it yields, so a yielded WaitForSeconds
			// waits one frame here, not its time as in Unity.
			foreach (var r in mRoutines.Where(r => r.frame < Time.frameCount).ToArray())
				if (!objects.Contains(r.owner.gameObject) || !Resume(r.routine))
					mRoutines.Remove(r);
			Input.mousePressed = Input.mouseReleased = false;
			Input.key = KeyCode.None;
			Time.frameCount++;
			if (mPending != null)
			{
				var scene = mPending;
				mPending = null;
				Load(scene);
			}
		}

		static IEnumerable<MonoBehaviour> Running()
		{
			return objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.gameObject.activeSelf && objects.Contains(b.gameObject));
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (Resume(routine))
				mRoutines.Add((owner, routine, Time.frameCount));
		}

		static bool Resume(IEnumerator routine)
		{
			try
			{
				return routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.Log(e);
				return false;
			}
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

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
		internal N.Vector3 numerics => new N.Vector3(x, y, z);
		internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity;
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
	}

	public class Object
	{
		public string name;

		/// <summary>
		/// Unlike Unity, the copy carries only the name and tag, with none of the original's
		/// components and no "(Clone)" suffix.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = new GameObject(original.name) { tag = ((GameObject)original).tag };
			copy.transform.position = position;
			return copy;
		}

		/// <summary>
		/// Removal is immediate and a component passed in is not removed; Unity destroys either
		/// after the current frame's updates.
		/// </summary>
		public static void Destroy(Object obj) => Engine.objects.Remove(obj as GameObject);
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; } = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject => this;
		public void SetActive(bool value) => activeSelf = value;
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (var b in components.OfType<MonoBehaviour>().ToArray())
				b.Send(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public static void print(object message) => Debug.Log(message);
		public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

		internal object Send(string message, object value = null)
		{
			var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				return method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException);
				return null;
			}
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 forward = new Vector3(0, 0, 1);

		/// <summary>
		/// The offset is added in world space; Unity's Translate defaults to the object's own
		/// space.
		/// </summary>
		public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);
		public void LookAt(Vector3 point) => forward = Vector3.From(N.Vector3.Normalize(point.numerics - position.numerics));

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var rotation = N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.numerics), angle * MathF.PI / 180);
			position = Vector3.From(N.Vector3.Transform(position.numerics - point.numerics, rotation) + point.numerics);
			forward = Vector3.From(N.Vector3.Transform(forward.numerics, rotation));
		}
	}

	public class Animator : Component
	{
		public void SetFloat(string name, float value)
		{
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Collider : Component
	{
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class AudioSource : Component
	{
		public void Play() => Console.WriteLine("Play " + gameObject.name);
	}

	public class Texture2D : Object
	{
		public int width, height;
	}

	public class Sprite : Object
	{
		public Rect rect;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect };
	}

	public class WWW : IDisposable
	{
		static HttpClient mClient = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		byte[] mBytes = new byte[0];
		public string error;

		/// <summary>
		/// The download blocks in the constructor; Unity's WWW loads in the background.
		/// </summary>
		public WWW(string url)
		{
			try
			{
				mBytes = mClient.GetByteArrayAsync(url).Result;
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}

		public string text => Encoding.UTF8.GetString(mBytes);
		public Texture2D texture => new Texture2D { width = PngSize(16), height = PngSize(20) };
		int PngSize(int at) => mBytes.Length < at + 4 ? 0 : mBytes[at] << 24 | mBytes[at + 1] << 16 | mBytes[at + 2] << 8 | mBytes[at + 3];
		public void Dispose() => mBytes = new byte[0];
	}

	public static class Application
	{
		public static string loadedLevelName;

		public static void LoadLevel(string name) => Engine.mPending = name;
		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	public static class Input
	{
		public static Vector3 acceleration, mousePosition;
		public static bool mousePressed, mouseReleased;
		public static KeyCode key;

		public static bool GetKeyDown(KeyCode code) => key == code;
		public static bool GetMouseButtonDown(int button) => mousePressed;
		public static bool GetMouseButtonUp(int button) => mouseReleased;
	}

	public static class Time
	{
		public static int frameCount;
		/// <summary>
		/// Fixed at 1/60, unlike Unity, where it is the real time of the last frame.
		/// </summary>
		public static float deltaTime => 1f / 60;
	}

	public static class Random
	{
		static System.Random mRandom = new System.Random();

		public static int Range(int min, int max) => mRandom.Next(min, max);
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> mValues = new Dictionary<string, int>();

		public static int GetInt(string key) => mValues.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => mValues[key] = value;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Image : Component
	{
		float mFillAmount;
		public Sprite sprite;

		public float fillAmount
		{
			get => mFillAmount;
			set => mFillAmount = Math.Clamp(value, 0f, 1f);
		}
	}
}
