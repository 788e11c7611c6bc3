// Stand-in for the Unity engine (UnityEngine, UnityEngine.Tilemaps): a plain stand-in holding only what src/ calls,
// plus Engine, the host's side: the frame loop, the coroutines and the messages Unity sends to every object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public record struct Vector2(float x, float y);
	public record struct Vector3(float x, float y, float z)
	{
		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}
	public record struct Vector3Int(int x, int y, int z);
	public record struct Rect(float x, float y, float width, float height);
	public record struct Color(float r, float g, float b, float a)
	{
		public static Color black => new(0, 0, 0, 1);
		public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
	}
	public class GUIStyleState { public Color textColor; }
	public class GUIStyle { public int fontSize; public GUIStyleState normal = new(); }
	public class WaitForSeconds { public readonly float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }

	public class Object
	{
		public string name;
		public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
	}

	public class GameObject : Object
	{
		public static readonly List<GameObject> all = new();
		internal bool kept;
		internal readonly List<Component> parts = new();
		public readonly Transform transform;
		public GameObject(string name) { this.name = name; all.Add(this); transform = AddComponent<Transform>(); }
		public static GameObject Find(string name) => all.Find(o => o.name == name);
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			parts.Add(c);
			Engine.Call(c, "Awake");
			return c;
		}
		public T GetComponent<T>() => parts.OfType<T>().FirstOrDefault();
		public void SendMessage(string methodName, object value = null)
		{
			if (!Receive(methodName, value)) Debug.LogError($"SendMessage {methodName} has no receiver!");
		}
		internal bool Receive(string methodName, object value) => parts.ToList().Aggregate(false, (got, c) => Engine.Call(c, methodName, value) | got);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}
	public class Transform : Component { public Vector3 position; }
	public class Behaviour : Component { public bool enabled = true; }
	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
	}
	public class SpriteRenderer : Component { public Vector2 size; }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		/// <summary>
		/// Picks the first enabled camera on any object; Unity's Camera.main also requires the
		/// MainCamera tag, which this stub does not check.
		/// </summary>
		public static Camera main => GameObject.all.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			var c = transform.position;
			return new(c.x + (2 * p.x / Screen.width - 1) * w, c.y + (2 * p.y / Screen.height - 1) * h, c.z + p.z);
		}
	}

	public class Grid : Behaviour
	{
		public Vector3 WorldToLocal(Vector3 p) => new(p.x - transform.position.x, p.y - transform.position.y, p.z - transform.position.z);
		/// <summary>
		/// Floors world coordinates into 1-unit cells and ignores the grid's position, cell size
		/// and layout, all of which Unity's Grid.WorldToCell applies.
		/// </summary>
		public Vector3Int WorldToCell(Vector3 p) => new((int)MathF.Floor(p.x), (int)MathF.Floor(p.y), (int)MathF.Floor(p.z));
	}

	public static class Screen { public static int width = 1136, height = 640; }

	/// <summary>Input state that the host sets for one frame.</summary>
	public static class Input
	{
		public static float scrollWheel;
		public static bool mouseDown;
		public static Vector3 mousePosition;
		public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scrollWheel : 0;
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
	}

	public static class GUI
	{
		public static bool Button(Rect r, string text)
		{
			// True in the frame the mouse goes down inside the rect; Unity's GUI.Button reports
			// the click on release.
			float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
			return Input.mouseDown && x >= r.x && x < r.x + r.width && y >= r.y && y < r.y + r.height;
		}
	}
	public static class GUILayout
	{
		public static void Label(string text, GUIStyle style) => Console.WriteLine($"[label {style.fontSize}px {style.normal.textColor}] {text}");
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}
	public static class Mathf { public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max); }

	public static class Application
	{
		public static string loadedLevelName = "";
		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			// Only renames the level and removes the objects not kept, at once; Unity loads the
			// named scene's objects, which this stub does not.
			foreach (var o in GameObject.all.FindAll(x => !x.kept)) { GameObject.all.Remove(o); o.Receive("OnDestroy", null); }
		}
	}

	/// <summary>What Unity does between the scripts: one call runs one frame, game time in fixed steps.</summary>
	public static class Engine
	{
		public const float step = 1 / 64f;
		public static float time;
		static readonly List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new();

		/// <summary>An empty scene at time 0.</summary>
		public static void Reset()
		{
			GameObject.all.Clear();
			routines.Clear();
			time = 0;
			Application.loadedLevelName = "";
			FairyGUI.GRoot.inst = new();
		}

		public static void Frame()
		{
			time += step;
			Each(b => { if (!b.started) { b.started = true; Call(b, "Start"); } });
			Each(b => Call(b, "Update"));
			routines.RemoveAll(r => !GameObject.all.Contains(r.owner.gameObject));
			foreach (var r in routines.Where(r => r.due <= time).ToList())
			{
				routines.Remove(r);
				Run(r.owner, r.routine);
			}
			Each(b => Call(b, "LateUpdate"));
			Each(b => Call(b, "OnGUI"));
			Input.scrollWheel = 0;
			Input.mouseDown = false;
		}

		/// <summary>OnApplicationPause or OnApplicationQuit, to every component.</summary>
		public static void Broadcast(string methodName, object value = null)
		{
			foreach (var o in GameObject.all.ToList()) o.Receive(methodName, value);
		}

		static void Each(Action<MonoBehaviour> action)
		{
			foreach (var o in GameObject.all.ToList())
				foreach (var b in o.parts.OfType<MonoBehaviour>().ToList())
					if (b.enabled && GameObject.all.Contains(o)) action(b);
		}

		internal static void Run(MonoBehaviour owner, IEnumerator routine)
		{
			// Any yield other than WaitForSeconds resumes after one step, whereas Unity runs a
			// yielded IEnumerator as a nested coroutine and waits for it to finish.
			if (routine.MoveNext()) routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? step)));
		}

		/// <summary>Calls the named method, of any access, with 0 or 1 argument; false when the component has none.</summary>
		internal static bool Call(Component c, string methodName, object value = null)
		{
			var m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return false;
			try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (Exception e) { Debug.LogError(e.InnerException ?? e); }
			return true;
		}
	}
}

namespace UnityEngine.Tilemaps
{
	public class TileBase : Object { }
	public class Tilemap : Behaviour
	{
		readonly Dictionary<Vector3Int, TileBase> tiles = new();
		public void SetTile(Vector3Int position, TileBase tile)
		{
			if (tile == null) tiles.Remove(position);
			else tiles[position] = tile;
		}
		public bool HasTile(Vector3Int position) => tiles.ContainsKey(position);
		public int GetUsedTilesCount() => tiles.Count;
	}
}
