// Stand-in for the game's online score server: keeps the best score and stars per Facebook id and
// level in a JSON file and answers a level's ranking for the player and the friends listed in
// accounts.json. GET /score?fbid=F&level=L&score=S&stars=T on http://127.0.0.1:<port>/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class ScoreServerProgram {

	public static void Main(string[] args) {
		int port;
		if (!int.TryParse(Environment.GetEnvironmentVariable("GK_SCORE_PORT"), out port))
			port = 8085;
		string dataFile = Environment.GetEnvironmentVariable("GK_SCORE_DATA");
		if (string.IsNullOrEmpty(dataFile))
			dataFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".goalkeeper", "scores.json");
		Start(port, dataFile, Path.Combine(AppContext.BaseDirectory, "accounts.json"));
		Console.WriteLine("score server on http://127.0.0.1:" + port + "/ (data " + dataFile + ")");
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>Starts serving on a background thread and returns the running listener (Stop/Close it to end).</summary>
	public static HttpListener Start(int port, string dataFile, string accountsFile) {
		if (!File.Exists(dataFile)) {
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(dataFile)));
			string seed = Path.Combine(AppContext.BaseDirectory, "seed-scores.json");
			File.WriteAllText(dataFile, File.Exists(seed) ? File.ReadAllText(seed) : "{}");
		}
		JObject scores = JObject.Parse(File.ReadAllText(dataFile));
		JObject facebook = (JObject)JObject.Parse(File.ReadAllText(accountsFile))["facebook"];

		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Thread thread = new Thread(() => {
			while (listener.IsListening) {
				HttpListenerContext context;
				try {
					context = listener.GetContext();
				} catch (Exception) {
					return;
				}
				int status = 200;
				string body;
				try {
					body = Answer(context.Request, scores, facebook, dataFile, out status);
				} catch (Exception e) {
					status = 500;
					body = new JObject { ["error"] = e.Message }.ToString(Formatting.None);
				}
				byte[] bytes = Encoding.UTF8.GetBytes(body);
				context.Response.StatusCode = status;
				context.Response.ContentType = "application/json; charset=utf-8";
				context.Response.ContentLength64 = bytes.Length;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		});
		thread.IsBackground = true;
		thread.Start();
		return listener;
	}

	static string Answer(HttpListenerRequest request, JObject scores, JObject facebook, string dataFile, out int status) {
		status = 400;
		if (request.Url.AbsolutePath != "/score") {
			status = 404;
			return Error("unknown path " + request.Url.AbsolutePath);
		}
		string fbid = request.QueryString["fbid"];
		int level, score, stars;
		if (string.IsNullOrEmpty(fbid))
			return Error("missing fbid");
		if (!int.TryParse(request.QueryString["level"], out level) || level < 1)
			return Error("bad level");
		if (!int.TryParse(request.QueryString["score"], out score) || score < 0)
			return Error("bad score");
		if (!int.TryParse(request.QueryString["stars"], out stars) || stars < 0 || stars > 3)
			return Error("bad stars");

		// Keep the best score and the best stars of this player on this level.
		JObject levels = scores[fbid] as JObject;
		if (levels == null)
			scores[fbid] = levels = new JObject();
		JObject best = levels[level.ToString()] as JObject;
		if (best == null)
			levels[level.ToString()] = best = new JObject { ["score"] = score, ["stars"] = stars };
		best["score"] = Math.Max((int)best["score"], score);
		best["stars"] = Math.Max((int)best["stars"], stars);
		File.WriteAllText(dataFile, scores.ToString());

		// The player and the friends of the account: those with a score by score, then the rest.
		Dictionary<string, string> names = facebook["friends"].ToDictionary(f => (string)f["id"], f => (string)f["name"]);
		names[(string)facebook["id"]] = (string)facebook["name"];
		List<KeyValuePair<string, string>> people = new List<KeyValuePair<string, string>>();
		people.Add(new KeyValuePair<string, string>(fbid, names.ContainsKey(fbid) ? names[fbid] : fbid));
		foreach (JToken friend in facebook["friends"])
			if ((string)friend["id"] != fbid)
				people.Add(new KeyValuePair<string, string>((string)friend["id"], (string)friend["name"]));

		JArray ranking = new JArray();
		int position = 0;
		var played = people.Select(p => new { p, s = scores[p.Key]?[level.ToString()] })
			.Where(x => x.s != null).OrderByDescending(x => (int)x.s["score"]).ToList();
		foreach (var x in played)
			ranking.Add(Friend(x.p, level, (int)x.s["score"], (int)x.s["stars"], ++position, true));
		foreach (var p in people)
			if (!played.Any(x => x.p.Key == p.Key))
				ranking.Add(Friend(p, level, 0, 0, 0, false));
		status = 200;
		return ranking.ToString(Formatting.None);
	}

	static JObject Friend(KeyValuePair<string, string> person, int level, int score, int stars, int position, bool isPlayer) {
		return new JObject {
			["stars"] = stars, ["level"] = level, ["score"] = score, ["position"] = position, ["error"] = "",
			["name"] = person.Value, ["fbid"] = person.Key, ["photo"] = "", ["is_player"] = isPlayer
		};
	}

	static string Error(string message) {
		return new JObject { ["error"] = message }.ToString(Formatting.None);
	}
}
