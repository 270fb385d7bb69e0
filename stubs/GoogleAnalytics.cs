// Stand-in for the Google Analytics plugin: takes the screens the game logs and sends nothing.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour {

	public static GoogleAnalytics instance;

	void Awake() {
		instance = this;
	}

	public void LogScreen(string title) {
	}
}
