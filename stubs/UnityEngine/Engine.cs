// Part of the stand-in engine that replaces Unity here: the host API and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public class DrawCall
	{
		public string Kind; // "button", "label", "texture", "box"
		public Rect Screen;
		public string Text;
		public string Style;
		public string Texture;
	}

	public static class Engine
	{
		internal const float FixedStep = 0.02f;

		internal static List<GameObject> gameObjects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> pendingDestroy = new List<Object>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pendingScene;
		static List<AsyncOperation> pendingOps = new List<AsyncOperation>();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		// The simulated clock Time reads.
		internal static float realtime, levelTime, deltaTime, timeScale = 1;
		internal static bool inFixed;
		static double fixedAccum;
		static int frameCount;

		public static float FrameTime { get; set; } = 1f / 30;
		public static bool QuitRequested { get; set; }
		public static List<DrawCall> DrawList = new List<DrawCall>();
		public static Action<string> Log = Console.WriteLine;
		public static void Print(string text) { Log(text); }

		public static void Reset()
		{
			while (gameObjects.Count > 0) // OnDestroy may create objects too
				foreach (GameObject go in gameObjects.ToArray()) DestroyNow(go);
			gameObjects.Clear(); components.Clear(); behaviours.Clear(); coroutines.Clear(); pendingDestroy.Clear();
			scenes.Clear(); pendingScene = null; pendingOps.Clear();
			realtime = levelTime = deltaTime = 0; timeScale = 1; fixedAccum = 0; frameCount = 0;
			QuitRequested = false;
			Input.Reset(); GUI.Reset(); Physics.Reset();
			DrawList = new List<DrawCall>();
			AudioListener.volume = 1;

			string screen = Environment.GetEnvironmentVariable("GK_SCREEN");
			string[] wh = (string.IsNullOrEmpty(screen) ? "1280x720" : screen).ToLowerInvariant().Split('x');
			Screen.width = int.Parse(wh[0]); Screen.height = int.Parse(wh[1]);
			string seed = Environment.GetEnvironmentVariable("GK_SEED");
			Random.Seed(string.IsNullOrEmpty(seed) ? null : int.Parse(seed));
			string frame = Environment.GetEnvironmentVariable("GK_FRAME");
			FrameTime = string.IsNullOrEmpty(frame) ? 1f / 30 : float.Parse(frame, CultureInfo.InvariantCulture);
			PlayerPrefs.Load(Environment.GetEnvironmentVariable("GK_PREFS"));
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void LoadScene(string name)
		{
			foreach (GameObject go in gameObjects.ToArray())
				if (!go.keep) DestroyNow(go);
			levelTime = 0;
			if (scenes.TryGetValue(name, out Action build)) build();
			else Print("[error] no scene named " + name);
		}

		internal static AsyncOperation QueueLoad(string name)
		{
			pendingScene = name;
			var op = new AsyncOperation();
			pendingOps.Add(op);
			return op;
		}

		public static void Frame()
		{
			frameCount++;
			realtime += FrameTime;
			deltaTime = FrameTime * timeScale;
			levelTime += deltaTime;
			fixedAccum += deltaTime;
			// No maximumDeltaTime cap applies here, unlike Unity, so a long FrameTime runs every
			// fixed step it owes in one frame.
			while (fixedAccum >= FixedStep - 1e-6)
			{
				fixedAccum -= FixedStep;
				inFixed = true;
				Broadcast("FixedUpdate");
				Physics.Step();
				inFixed = false;
			}
			Broadcast("Update");
			RunCoroutines();

			// Unlike Unity, no LateUpdate is sent, and OnGUI runs once a frame rather than once
			// for each GUI event such as layout, repaint and input.
			DrawList = new List<DrawCall>();
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.started)
				{
					GUI.BeginBehaviour();
					Send(b, "OnGUI");
				}
			// A click lasts for one OnGUI pass and the first Button drawn over it takes it, where
			// Unity sends separate mouse down and mouse up events.
			GUI.click = null;

			Object[] dying = pendingDestroy.ToArray();
			pendingDestroy.Clear();
			foreach (Object o in dying) DestroyNow(o);

			if (pendingScene != null)
			{
				string name = pendingScene;
				AsyncOperation[] ops = pendingOps.ToArray();
				pendingScene = null; pendingOps.Clear();
				LoadScene(name);
				foreach (AsyncOperation op in ops) op.isDone = true;
			}
			Input.Advance();
		}

		// Starts, in the order added, the behaviours not started yet, then sends the message to all.
		static void Broadcast(string message)
		{
			MonoBehaviour[] all = behaviours.ToArray();
			foreach (MonoBehaviour b in all)
				if (!b.destroyed && !b.started)
				{
					b.started = true;
					Send(b, "Start");
				}
			foreach (MonoBehaviour b in all)
				if (!b.destroyed) Send(b, message);
		}

		public static void Click(float x, float y) { GUI.click = new Vector2(x, y); }
		public static void PressKey(KeyCode k) { Input.Press(k, true); }
		public static void HoldKey(KeyCode k) { Input.Press(k, false); }
		public static void ReleaseKey(KeyCode k) { Input.Release(k); }
		public static void Touch(float x, float y) { Input.TouchAt(x, y); Click(x, y); }
		public static void Untouch() { Input.Untouch(); }

		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed) Send(b, "OnApplicationPause", paused);
		}

		// Calls the behaviour's method of that name (any visibility, also declared in a base class).
		internal static void Send(MonoBehaviour b, string name, params object[] args)
		{
			Type type = b.GetType();
			if (!messages.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (c.Name == name && c.GetParameters().Length == args.Length) { m = c; break; }
				messages[(type, name)] = m;
			}
			if (m == null) return;
			try { m.Invoke(b, args); }
			catch (TargetInvocationException e) { Error(e.InnerException); }
		}

		// Like Unity, a script's exception is logged and the frame goes on.
		static void Error(Exception e)
		{
			string[] lines = (e.StackTrace ?? "").Split('\n');
			string at = (Array.Find(lines, l => l.Contains(".cs:line")) ?? lines[0]).Trim();
			Print("[error] " + e.GetType().Name + ": " + e.Message + (at.Length > 0 ? " " + at : ""));
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.lastStep = frameCount;
			c.waitingOn = null;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Error(e); more = false; }
			if (!more) { c.done = true; return; }
			// Any other yielded value, such as a WaitForSeconds, only waits until the next frame
			// here, unlike Unity, which honours wait instructions.
			object y = c.routine.Current;
			if (y is IEnumerator nested) c.waitingOn = StartCoroutine(c.owner, nested);
			else if (y is Coroutine || y is AsyncOperation) c.waitingOn = y;
		}

		// Repeats until nothing more runs, so a coroutine waiting on one that just finished resumes in the same frame.
		static void RunCoroutines()
		{
			bool ran = true;
			while (ran)
			{
				ran = false;
				foreach (Coroutine c in coroutines.ToArray())
				{
					if (c.done || c.lastStep == frameCount) continue;
					if (c.owner.destroyed) { c.done = true; continue; }
					if (c.waitingOn is Coroutine w && !w.done) continue;
					if (c.waitingOn is AsyncOperation op && !op.isDone) continue;
					Step(c);
					ran = true;
				}
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void DestroyNow(Object o)
		{
			if (!o || o.dying) return;
			o.dying = true;
			if (o is GameObject go)
			{
				foreach (Component part in go.components.ToArray()) DestroyNow(part);
				gameObjects.Remove(go);
			}
			else if (o is Component c)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null) Send(b, "OnDestroy");
				components.Remove(c);
				if (b != null) behaviours.Remove(b);
			}
			o.destroyed = true;
		}
	}
}
