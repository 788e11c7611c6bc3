// The start: plays Unity's part for the scripts in src/ and no more. It builds the scene as the editor would hold it,
// then turns each input line into input state and frames of the stand-in engine, printing one state line after each.
using System;
using System.Globalization;
using Cinemachine;
using FairyGUI;
using HighlightingSystem;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Tilemaps;

public static class Host
{
	/// <summary>
	/// Builds the scene once, then reads stdin until it ends; the state line is printed after every
	/// input line, unknown ones and quit included.
	/// </summary>
	static void Main()
	{
		Build();
		for (string line; (line = Console.ReadLine()) != null;)
		{
			bool quit = false;
			// A number argument that float.Parse rejects, as in scroll abc, throws FormatException
			// out of Line and gets the same message as an unknown command.
			try { quit = Line(line); }
			catch (FormatException) { Console.WriteLine("unknown line: " + line); }
			Console.WriteLine(State());
			if (quit) break;
		}
	}

	/// <summary>An empty scene filled as the editor's scene holds it; its first frame runs the scripts' Start.</summary>
	public static void Build()
	{
		Engine.Reset();
		var camera = new GameObject("Main Camera");
		camera.transform.position = new(0, 0, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<CinemachineBrain>();
		var follow = camera.AddComponent<FollowTarget>();
		// Engine.Frame skips disabled behaviours, so FollowTarget's Start waits until something
		// enables it; the tests expect damping 100 to do so.
		follow.enabled = false;
		follow.target = new GameObject("GameObject").transform;
		follow.target.position = new(15, 10, 0);

		var vcam = new GameObject("CM vcam");
		vcam.AddComponent<CinemachineVirtualCamera>().m_Lens.OrthographicSize = 5;
		vcam.AddComponent<CinemachineFramingTransposer>();
		vcam.AddComponent<CinemachineZoom>();
		new GameObject("CameraCollider").AddComponent<SpriteRenderer>().size = new(40, 30);

		var grid = new GameObject("Grid");
		grid.AddComponent<Grid>();
		var tilemap = grid.AddComponent<Tilemap>();
		grid.AddComponent<TestScript>().tilemap = tilemap;
		// Sixteen tiles, (0,0) to (3,3) on layer 0; the click test expects 15 after one is
		// removed.
		for (int x = 0; x < 4; x++)
			for (int y = 0; y < 4; y++) tilemap.SetTile(new(x, y, 0), new TileBase());

		var crops = new GameObject("crops");
		crops.AddComponent<SkeletonAnimation>().AnimationName = "idle";
		var field = new GameObject("field");
		field.AddComponent<Highlighter>();
		field.AddComponent<ReferenceCollector>().data["crops"] = crops;
		field.AddComponent<HighlighterSet>();

		var share = new GameObject("ShareBackend");
		share.AddComponent<ShareBackend>();
		share.AddComponent<FrontEnd>();
		new GameObject("Entry").AddComponent<Entry>();
		new GameObject("UmengManager").AddComponent<UmengAndroidLifeCycleCallBack>();
		Engine.Frame();
	}

	/// <summary>Runs one input line; true when the app quits.</summary>
	public static bool Line(string line)
	{
		// At most four words: the fourth keeps the rest of the line with its spaces, so send can
		// pass a JSON argument, while repeated spaces between the first words are dropped.
		var w = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
		float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
		switch (w.Length > 0 ? w[0] : "")
		{
			case "scroll" when w.Length == 2:
				Input.scrollWheel = F(1);
				break;
			case "pinch" when w.Length == 3:
				// Finger 0 sits at the screen centre less half the first distance and finger 1
				// that distance to its right, then moves to the second distance. For pinch 100
				// 200: 518 and 618, then 718, a scale of 200 / 100 = 2. Lifting both fingers lets
				// the next pinch begin afresh.
				float x = Screen.width / 2f - F(1) / 2, y = Screen.height / 2f;
				GRoot.inst.Touch(0, new(x, y));
				GRoot.inst.Touch(1, new(x + F(1), y));
				GRoot.inst.Touch(1, new(x + F(2), y));
				GRoot.inst.Touch(1, null);
				GRoot.inst.Touch(0, null);
				break;
			case "click" when w.Length == 3:
				Input.mousePosition = new(F(1), F(2), 0);
				Input.mouseDown = true;
				break;
			case "anim" when w.Length == 2:
				Get<SkeletonAnimation>("crops").AnimationName = w[1];
				break;
			case "damping" when w.Length == 2:
				Get<CinemachineZoom>("CM vcam").SetDamping(F(1));
				break;
			case "send" when w.Length >= 3:
				GameObject.Find(w[1])?.SendMessage(w[2], w.Length > 3 ? w[3] : null);
				break;
			case "wait" when w.Length == 2:
				// Runs whole frames until game time reaches the end, with no extra frame after: at
				// 1/64 s a step, wait 0.2 runs 13 frames (0.203 s).
				for (float end = Engine.time + F(1); Engine.time < end;) Engine.Frame();
				return false;
			case "pause" when w.Length == 2:
				Engine.Broadcast("OnApplicationPause", w[1] == "1");
				return false;
			case "quit" when w.Length == 1:
				Engine.Broadcast("OnApplicationQuit");
				return true;
			default:
				Console.WriteLine("unknown line: " + line);
				return false;
		}
		// Each input command above gets exactly one frame, so its one-frame input state is seen
		// once.
		Engine.Frame();
		return false;
	}

	/// <summary>
	/// Gives null (the default) when no object has that name or it lacks the component.
	/// </summary>
	public static T Get<T>(string name) => GameObject.Find(name) is GameObject o ? o.GetComponent<T>() : default;

	static string State()
	{
		bool? on = Get<Highlighter>("field")?.enabled;
		return $"vcam {Get<CinemachineVirtualCamera>("CM vcam")?.m_Lens.OrthographicSize} main {Camera.main?.orthographicSize}"
			+ $" camera {Camera.main?.transform.position} GameObject {GameObject.Find("GameObject")?.transform.position}"
			+ $" tiles {Get<Tilemap>("Grid")?.GetUsedTilesCount()} highlighter {(on == null ? "" : on.Value ? "on" : "off")}"
			+ $" level {Application.loadedLevelName}";
	}
}

/// <summary>Stands for the game's front end, to which ShareBackend sends its answers.</summary>
class FrontEnd : MonoBehaviour
{
	/// <summary>
	/// Private methods reached only by name: Engine.Call finds non-public methods for SendMessage,
	/// and the tests search the log for these printed names.
	/// </summary>
	void shareSuccess() => Debug.Log("front end: shareSuccess");
	void shareFail() => Debug.Log("front end: shareFail");
	void loginSuccess(string json) => Debug.Log("front end: loginSuccess " + json);
	void loginFail() => Debug.Log("front end: loginFail");
}
