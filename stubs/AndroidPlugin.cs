// Stand-in for the Android native plugin's core: its events (CEvent, EventDispatcher), the
// Singletone<T> base of its managers, and its native dialogs (rate-us popup, messages), printed.
// Billing is in AndroidBilling.cs, Google Play Games in AndroidGooglePlay.cs.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class CEvent {
	public string name;
	public object data;
	public EventDispatcher dispatcher;
}

public class EventDispatcher : MonoBehaviour {

	readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

	public void addEventListener(string eventName, Action handler) { Add(eventName, handler); }
	public void addEventListener(string eventName, Action<CEvent> handler) { Add(eventName, handler); }
	public void removeEventListener(string eventName, Action handler) { Remove(eventName, handler); }
	public void removeEventListener(string eventName, Action<CEvent> handler) { Remove(eventName, handler); }

	void Add(string eventName, Delegate handler) {
		if (!listeners.ContainsKey(eventName))
			listeners[eventName] = new List<Delegate>();
		listeners[eventName].Add(handler);
	}

	void Remove(string eventName, Delegate handler) {
		if (listeners.ContainsKey(eventName))
			listeners[eventName].Remove(handler);
	}

	public void dispatch(string eventName, object data = null) {
		List<Delegate> list;
		if (!listeners.TryGetValue(eventName, out list))
			return;
		CEvent e = new CEvent { name = eventName, data = data, dispatcher = this };
		// A listener removed by an earlier one during this dispatch is not called.
		foreach (Delegate handler in list.ToArray()) {
			if (!list.Contains(handler))
				continue;
			if (handler is Action<CEvent>)
				((Action<CEvent>)handler)(e);
			else
				((Action)handler)();
		}
	}
}

public class Singletone<T> : EventDispatcher where T : MonoBehaviour {

	static T _instance;

	public static T instance {
		get {
			if (!_instance) {
				GameObject go = new GameObject(typeof(T).Name);
				_instance = go.AddComponent<T>();
				DontDestroyOnLoad(go);
			}
			return _instance;
		}
	}

	public static bool IsDestroyed {
		get { return !_instance; }
	}

	protected virtual void OnDestroy() {
		if (ReferenceEquals(_instance, this))
			_instance = null;
	}
}

/// <summary>The data files of the stand-ins, copied to stubs/ beside the program.</summary>
static class StubData {
	public static JObject Read(string file) {
		return JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "stubs", file)));
	}
}

public enum AndroidDialogResult { RATED, REMIND, DECLINED }

/// <summary>The rate-us dialog: printed, and pending until the host answers it.</summary>
public class AndroidRateUsPopUp : EventDispatcher {

	static AndroidRateUsPopUp pending;

	string url;

	public static AndroidRateUsPopUp Create(string title, string message, string url, string yes, string later, string no) {
		AndroidRateUsPopUp popUp = new GameObject("AndroidRateUsPopUp").AddComponent<AndroidRateUsPopUp>();
		popUp.url = url;
		// Only the newest dialog is kept for Answer. A second Create before an answer replaces the
		// first dialog, which then never dispatches complete.
		pending = popUp;
		Engine.Print("[dialog] " + title + ": " + message + " [" + yes + "] [" + later + "] [" + no + "] (answer rated|remind|declined)");
		return popUp;
	}

	public static void Answer(AndroidDialogResult result) {
		AndroidRateUsPopUp popUp = pending;
		pending = null;
		if (!popUp) {
			Engine.Print("[dialog] no rate dialog open");
			return;
		}
		Engine.Print("[dialog] rate dialog answered " + result + (result == AndroidDialogResult.RATED ? ", opening " + popUp.url : ""));
		popUp.dispatch("complete", result);
		Destroy(popUp.gameObject);
	}
}

public static class AndroidNative {
	public static void showMessage(string title, string message) {
		Engine.Print("[dialog] " + title + ": " + message + " [OK]");
	}
}

public class AndroidMessage {
	public static AndroidMessage Create(string title, string message) {
		AndroidNative.showMessage(title, message);
		return new AndroidMessage();
	}
}
