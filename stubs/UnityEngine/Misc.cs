// Part of the stand-in engine that replaces Unity here: time, input, screen, application, animation and audio.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float realtimeSinceStartup { get { return Engine.realtime; } }
		public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : Engine.deltaTime; } }
		public static float fixedDeltaTime { get { return Engine.FixedStep; } }
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
		public static float timeSinceLevelLoad { get { return Engine.levelTime; } }
	}

	public enum KeyCode
	{
		Escape, Keypad1, Keypad3, Keypad4, Keypad6, Keypad8
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), autoRelease = new HashSet<KeyCode>();
		static Touch? touch;

		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
		public static int touchCount { get { return touch.HasValue ? 1 : 0; } }
		/// <summary>
		/// The index is ignored here and the single stored touch is returned, so touch.Value throws
		/// when there is none; Unity returns the touch at that index.
		/// </summary>
		public static Touch GetTouch(int index) { return touch.Value; }

		internal static void Reset() { down.Clear(); held.Clear(); up.Clear(); autoRelease.Clear(); touch = null; }

		internal static void Press(KeyCode k, bool releaseAfter)
		{
			down.Add(k);
			held.Add(k);
			if (releaseAfter) autoRelease.Add(k);
		}

		internal static void Release(KeyCode k) { if (held.Remove(k)) up.Add(k); }

		internal static void TouchAt(float x, float y)
		{
			touch = new Touch { position = new Vector2(x, Screen.height - y), phase = TouchPhase.Began };
		}

		internal static void Untouch()
		{
			if (touch.HasValue) touch = new Touch { position = touch.Value.position, phase = TouchPhase.Ended };
		}

		// End of frame: pressed keys become held (or up for a press), up keys clear, the touch moves on.
		internal static void Advance()
		{
			down.Clear();
			up.Clear();
			foreach (KeyCode k in autoRelease) { held.Remove(k); up.Add(k); }
			autoRelease.Clear();
			if (touch.HasValue)
			{
				if (touch.Value.phase == TouchPhase.Ended) touch = null;
				else touch = new Touch { position = touch.Value.position, phase = TouchPhase.Stationary };
			}
		}
	}

	public struct Resolution
	{
		public int width, height;
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
		public static ScreenOrientation orientation;

		/// <summary>
		/// The fullscreen argument is ignored here; Unity also switches full-screen mode with it.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class Handheld
	{
		/// <summary>
		/// Only prints a line here; Unity vibrates the device.
		/// </summary>
		public static void Vibrate() { Engine.Print("[device] vibrate"); }
	}

	public enum RuntimePlatform { Android }

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		/// <summary>
		/// Always Android in this stub; Unity reports the platform the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static void LoadLevel(string name) { Engine.QueueLoad(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.QueueLoad(name); }
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public class Animator : Behaviour
	{
		Dictionary<string, int> ints = new Dictionary<string, int>();

		public void SetInteger(string name, int value) { ints[name] = value; }
		public int GetInteger(string name) { return ints.TryGetValue(name, out int v) ? v : 0; }
		// Bools only steer clip transitions, and no clip is played here.
		public void SetBool(string name, bool value) { }
	}

	public class Animation : Behaviour
	{
		// Plays no clip: there is nothing to show it.
		public void CrossFade(string clip, float fadeLength = 0.3f) { }
	}

	public class AudioSource : Behaviour
	{
		public string clipName;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; Engine.Print("[audio] play " + clipName); }
		public void Pause() { isPlaying = false; Engine.Print("[audio] pause " + clipName); }
		public void Stop() { isPlaying = false; Engine.Print("[audio] stop " + clipName); }
	}

	public static class AudioListener
	{
		/// <summary>
		/// Only stored here, since no sound is played; in Unity it sets the global volume.
		/// </summary>
		public static float volume = 1;
	}
}
