// Stand-in for the Facebook SDK: signs in the Facebook account of stubs/accounts.json, answers the
// Graph queries the game makes from it, and prints what a feed post or app request would send.
// The session (the user id) is kept in PlayerPrefs under "FB.session".
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class FBResult {
	public string Text;
	public string Error;
}

public static class FB {

	const string SessionKey = "FB.session";

	static int requests;

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; }
	public static string AccessToken { get; private set; }

	static JObject Account() {
		return (JObject)StubData.Read("accounts.json")["facebook"];
	}

	public static void Init(Action onInitComplete) {
		JObject account = Account();
		IsLoggedIn = PlayerPrefs.GetString(SessionKey, "") == (string)account["id"];
		UserId = IsLoggedIn ? (string)account["id"] : "";
		AccessToken = IsLoggedIn ? (string)account["token"] : "";
		if (onInitComplete != null)
			onInitComplete();
	}

	/// <summary>
	/// This always succeeds at once with the accounts.json user and calls back before returning,
	/// whatever the scope. The SDK's login opens a dialog that the user can cancel, and it answers
	/// later.
	/// </summary>
	public static void Login(string scope, Action<FBResult> callback) {
		JObject account = Account();
		IsLoggedIn = true;
		UserId = (string)account["id"];
		AccessToken = (string)account["token"];
		PlayerPrefs.SetString(SessionKey, UserId);
		PlayerPrefs.Save();
		Engine.Print("[facebook] logged in as " + account["name"] + " (" + UserId + ")");
		Answer(callback, new JObject { ["user_id"] = UserId, ["access_token"] = AccessToken, ["granted_scopes"] = scope });
	}

	public static void Logout() {
		IsLoggedIn = false;
		UserId = "";
		AccessToken = "";
		PlayerPrefs.DeleteKey(SessionKey);
		PlayerPrefs.Save();
		Engine.Print("[facebook] logged out");
	}

	public static void API(string query, Action<FBResult> callback) {
		if (!LoggedIn(callback))
			return;
		JObject account = Account();
		string path = query.Split('?')[0].TrimEnd('/');
		if (path == "/me")
			Answer(callback, new JObject { ["id"] = account["id"], ["name"] = account["name"] });
		else
			Fail(callback, "unsupported query " + query);
	}

	// The feed dialog posts without an app session, as the real one does.
	public static void Feed(string link, string linkName, string linkDescription, Action<FBResult> callback) {
		Engine.Print("[facebook] feed post: " + linkName + " - " + linkDescription + " (" + link + ")");
		Answer(callback, new JObject { ["id"] = (++requests).ToString() });
	}

	public static void AppRequest(string message, string[] to, string title, Action<FBResult> callback) {
		if (!LoggedIn(callback))
			return;
		// With no recipients, the request goes to every friend in accounts.json. The SDK's request
		// dialog would let the user pick them.
		string[] ids = to ?? Account()["friends"].Select(f => (string)f["id"]).ToArray();
		Engine.Print("[facebook] app request to " + (to == null ? "all friends" : string.Join(", ", to)) + ": " + message);
		Answer(callback, new JObject { ["request"] = (++requests).ToString(), ["to"] = new JArray(ids) });
	}

	static bool LoggedIn(Action<FBResult> callback) {
		if (!IsLoggedIn)
			Fail(callback, "not logged in");
		return IsLoggedIn;
	}

	static void Answer(Action<FBResult> callback, JObject json) {
		if (callback != null)
			callback(new FBResult { Text = json.ToString(Formatting.None) });
	}

	static void Fail(Action<FBResult> callback, string error) {
		if (callback != null)
			callback(new FBResult { Text = new JObject { ["error"] = error }.ToString(Formatting.None), Error = error });
	}
}
