using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, with its own saved data, and types commands into it.
/// </summary>
public class Session : IDisposable
{
	public readonly string Dir = Path.Combine(Path.GetTempPath(), "gk-test-" + Guid.NewGuid().ToString("N"));
	readonly StringBuilder output = new StringBuilder();
	/// <summary>Run when the session ends, e.g. to stop a server it started.</summary>
	public Action Ended = () => { };

	public Session(string lang = "en_GB.UTF-8", int seed = 1)
	{
		Directory.CreateDirectory(Dir);
		Environment.SetEnvironmentVariable("GK_PREFS", Path.Combine(Dir, "prefs.txt"));
		Environment.SetEnvironmentVariable("GK_ICLOUD", Path.Combine(Dir, "icloud.txt"));
		Environment.SetEnvironmentVariable("GK_SEED", seed.ToString());
		Environment.SetEnvironmentVariable("GK_SCREEN", null);
		Environment.SetEnvironmentVariable("GK_SCORE_SERVER", null);
		Environment.SetEnvironmentVariable("LC_ALL", null);
		Environment.SetEnvironmentVariable("LANG", lang);
		AndroidInAppPurchaseManager.paidForTests = false;
		Engine.Log = line => { lock (output) output.AppendLine(line); };
		Program.Boot();
	}

	/// <summary>Types the commands and returns what the game printed meanwhile.</summary>
	public string Run(params string[] commands)
	{
		return Said(() => { foreach (string command in commands) Program.Execute(command); });
	}

	/// <summary>What the game printed while the action ran.</summary>
	public string Said(Action action)
	{
		int start = output.Length;
		action();
		return output.ToString(start, output.Length - start);
	}

	public string Screen()
	{
		return Run("screen");
	}

	/// <summary>Quits and starts the host again on the same saved data.</summary>
	public void Restart()
	{
		Run("quit");
		PlayerPrefs.Save();
		Program.Boot();
	}

	/// <summary>A port of this machine that nothing listens on.</summary>
	public static int FreePort()
	{
		System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	/// <summary>Taps a button and waits for the screen's fade to finish.</summary>
	public string Open(string button, int index = 1)
	{
		return Run("tap " + button + " " + index, "wait 1");
	}

	/// <summary>From the main menu: play, pick the level's tile, wait for the pre-level screen.</summary>
	public void StartLevel(int level)
	{
		Open("startGameBtnStyle");
		Open("levelBtnStyle", level);
		Run("wait 1");
	}

	/// <summary>From the main menu: plays level 1 saving every shot, up to its results (the won
	/// power-up's popup closed).</summary>
	public void CompleteLevelOne()
	{
		StartLevel(1);
		Run("tap " + LanguageHandler.Translate("comecar_jogar"));
		PlayShots(10, true);
		Run("wait 5", "tap botaoFecharPopupPowerUp", "frames 1");
	}

	/// <summary>Waits for each of the next shots and saves it (or lets it in), as a player holding
	/// the key of the shot's target would.</summary>
	public void PlayShots(int count, bool save)
	{
		CurrentGameData data = Find<CurrentGameData>();
		BallShootOut ball = Find<BallShootOut>();
		for (int i = 0; i < count && data.gameState == GameState.Playing; i++)
		{
			int outcomes = data.rematesDefendidos + data.rematesFalhados;
			for (int f = 0; f < 300 && data.rematesFeitos <= outcomes; f++)
				Run("frames 1");
			string key = new[] { "Keypad8", "Keypad4", "Keypad6", "Keypad1", "Keypad3" }[(int)ball.target];
			if (save)
				Run("hold " + key);
			for (int f = 0; f < 60 && data.rematesDefendidos + data.rematesFalhados == outcomes; f++)
				Run("frames 1");
			if (save)
				Run("release " + key);
		}
	}

	public string Prefs()
	{
		PlayerPrefs.Save();
		return File.ReadAllText(Path.Combine(Dir, "prefs.txt"));
	}

	public void Dispose()
	{
		Ended();
		Engine.Reset();
		Directory.Delete(Dir, true);
	}
}
