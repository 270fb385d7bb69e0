// Stand-in for the CameraFade and CameraFade2 screen-fade scripts: nothing is drawn; a fade only
// takes its time (delay + duration, in real seconds) and then runs its callback. Each fader lives
// on its own scene object, so a scene load drops it with its pending fades.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CameraFade : MonoBehaviour {

	static CameraFade fader;

	readonly List<KeyValuePair<float, Action>> fades = new List<KeyValuePair<float, Action>>();

	public static void StartAlphaFade(Color color, bool isFadeIn, float duration, float delay, Action onComplete) {
		if (!fader)
			fader = Create("CameraFade");
		fader.Add(delay + duration, onComplete);
	}

	internal static CameraFade Create(string name) {
		return new GameObject(name).AddComponent<CameraFade>();
	}

	internal void Add(float seconds, Action onComplete) {
		fades.Add(new KeyValuePair<float, Action>(Time.realtimeSinceStartup + seconds, onComplete));
	}

	void Update() {
		List<KeyValuePair<float, Action>> done = fades.FindAll(f => Time.realtimeSinceStartup >= f.Key);
		fades.RemoveAll(done.Contains);
		foreach (KeyValuePair<float, Action> f in done)
			if (f.Value != null)
				f.Value();
	}
}

/// <summary>A second fader, so a fade-in can run while CameraFade's fade-out finishes.</summary>
public static class CameraFade2 {

	static CameraFade fader;

	public static void StartAlphaFade(Color color, bool isFadeIn, float duration) {
		if (!fader)
			fader = CameraFade.Create("CameraFade2");
		fader.Add(duration, null);
	}
}
