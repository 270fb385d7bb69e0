// Stand-in for the Google Analytics plugin: records the screens the game logs, sends nothing.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour {

	public static GoogleAnalytics instance;

	public List<string> screens = new List<string>();

	void Awake() {
		instance = this;
	}

	public void LogScreen(string title) {
		screens.Add(title);
	}
}
