// Stand-in for the Android native plugin's Google Play Games services: connect() signs in the
// Google Play account of stubs/accounts.json; the manager keeps each leaderboard's best score and
// each achievement's steps in memory (achievement names resolved to ids through the game's
// Plugins/Android/res/values/ids.xml), and its "show UI" calls print what it holds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_DISCONNECTED, STATE_CONNECTED }

public class GooglePlayConnection : Singletone<GooglePlayConnection> {

	public static GPConnectionState state = GPConnectionState.STATE_UNCONFIGURED;

	void Awake() {
		state = GPConnectionState.STATE_DISCONNECTED;
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		state = GPConnectionState.STATE_DISCONNECTED;
	}

	public void start(int clients) {
	}

	public void connect() {
		JObject account = (JObject)StubData.Read("accounts.json")["googlePlay"];
		state = GPConnectionState.STATE_CONNECTED;
		Engine.Print("[googleplay] signed in as " + account["name"] + " (" + account["id"] + ")");
		dispatch("player_connected");
	}
}

public class GooglePlayerTemplate {
	public string name;
}

public class GPAchievement {
	public string id;
	public string name;
	public int currentSteps;
}

public class GooglePlayResult {
	public bool isSuccess;
	public string message;
	public string achievementId;
}

public class GooglePlayManager : Singletone<GooglePlayManager> {

	public GooglePlayerTemplate player;
	public Dictionary<string, GPAchievement> achievements = new Dictionary<string, GPAchievement>();

	readonly Dictionary<string, int> bestScores = new Dictionary<string, int>();

	static bool Connected {
		get { return GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED; }
	}

	static GooglePlayResult Result(bool success, string message, string achievementId = null) {
		return new GooglePlayResult { isSuccess = success, message = message, achievementId = achievementId };
	}

	public void loadPlayer() {
		if (!Connected) {
			dispatch("player_loaded", Result(false, "not connected"));
			return;
		}
		JObject account = (JObject)StubData.Read("accounts.json")["googlePlay"];
		player = new GooglePlayerTemplate { name = (string)account["name"] };
		dispatch("player_loaded", Result(true, "player loaded"));
	}

	public void submitScoreById(string leaderboardId, int score) {
		if (!Connected) {
			dispatch("score_submited", Result(false, "not connected"));
			return;
		}
		int best;
		// Keeps the larger score, as a higher-is-better leaderboard does. A lower-is-better
		// leaderboard would keep the smaller one instead.
		bestScores[leaderboardId] = best = bestScores.ContainsKey(leaderboardId) ? Math.Max(bestScores[leaderboardId], score) : score;
		Engine.Print("[googleplay] score " + score + " submitted to " + leaderboardId + " (best " + best + ")");
		dispatch("score_submited", Result(true, "score submitted"));
	}

	public void showLeaderBoard(string leaderboardId) {
		string who = player == null ? "the player" : player.name;
		if (bestScores.ContainsKey(leaderboardId))
			Engine.Print("[googleplay] leaderboard " + leaderboardId + ": " + who + " " + bestScores[leaderboardId]);
		else
			Engine.Print("[googleplay] leaderboard " + leaderboardId + ": no score for " + who);
	}

	public void showLeaderBoardsUI() {
		if (bestScores.Count == 0)
			Engine.Print("[googleplay] leaderboards: no scores");
		foreach (string id in bestScores.Keys.OrderBy(k => k))
			showLeaderBoard(id);
	}

	/// <summary>
	/// Unlike the other calls here, this one does not check the connection, so steps count while
	/// signed out. Google Play Games needs a signed-in player for this call.
	/// </summary>
	public void incrementAchievement(string achievementName, int steps) {
		XElement entry = null;
		string idsFile = Path.Combine(AppContext.BaseDirectory, "Plugins", "Android", "res", "values", "ids.xml");
		if (File.Exists(idsFile))
			entry = XDocument.Load(idsFile).Root.Elements("string").FirstOrDefault(e => (string)e.Attribute("name") == achievementName);
		if (entry == null) {
			Engine.Print("[googleplay] unknown achievement " + achievementName);
			dispatch("achievement_updated", Result(false, "unknown achievement " + achievementName));
			return;
		}
		string id = entry.Value.Trim();
		GPAchievement achievement = GetAchievementd(id);
		if (achievement == null)
			achievements[id] = achievement = new GPAchievement { id = id, name = achievementName };
		// Steps grow with no cap or unlock here. Google Play stops an incremental achievement at
		// its total steps and unlocks it there.
		achievement.currentSteps += steps;
		Engine.Print("[googleplay] achievement " + achievementName + " +" + steps + " (now " + achievement.currentSteps + ")");
		dispatch("achievement_updated", Result(true, "achievement updated", id));
	}

	public void loadAchivments() {
		dispatch("achievements_loaded", Connected ? Result(true, "achievements loaded") : Result(false, "not connected"));
	}

	public void showAchivmentsUI() {
		if (achievements.Count == 0)
			Engine.Print("[googleplay] achievements: none");
		foreach (GPAchievement a in achievements.Values)
			Engine.Print("[googleplay] achievement " + a.name + ": " + a.currentSteps + " steps");
	}

	public GPAchievement GetAchievementd(string achievementId) {
		GPAchievement achievement;
		return achievements.TryGetValue(achievementId, out achievement) ? achievement : null;
	}
}
