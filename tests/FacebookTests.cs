/*
 * Tests the Facebook login button, feed posts, app requests and the per-level ranking fetched from
 * the score server. StartServer runs ScoreServerProgram on a local port, with a scores file in the
 * session's directory and the accounts file beside the tests. It points the game at the server
 * through the GK_SCORE_SERVER environment variable and closes it when the session ends. LogIn logs
 * in from the settings screen and goes back.
 */
using System;
using System.IO;
using System.Net;
using Xunit;

public class FacebookTests
{
	/// <summary>
	/// Screen text writes a newline inside a label as backslash-n, so the translation is escaped
	/// the same way before matching.
	/// </summary>
	static string T(string key)
	{
		return LanguageHandler.Translate(key).Replace("\n", "\\n");
	}

	/// <summary>The score server stand-in on a free port of this machine, and the setting that points the game at it.</summary>
	static HttpListener StartServer(Session game, int port = 0)
	{
		// Port 0 asks for a free port; passing a port reopens the server on the same address, as
		// the retry test does.
		if (port == 0)
			port = Session.FreePort();
		Environment.SetEnvironmentVariable("GK_SCORE_SERVER", "http://127.0.0.1:" + port);
		HttpListener server = ScoreServerProgram.Start(port, Path.Combine(game.Dir, "scores.json"), Path.Combine(AppContext.BaseDirectory, "stubs", "accounts.json"));
		game.Ended += server.Close;
		return server;
	}

	static void LogIn(Session game)
	{
		game.Open("definicoesBtnStyle");
		game.Run("tap facebookBtnStyle", "frames 1");
		game.Open("okBtnStyle");
	}

	[Fact]
	public void TheSettingsButtonLogsInAndOut()
	{
		using (Session game = new Session())
		{
			game.Open("definicoesBtnStyle");
			game.Run("tap facebookBtnStyle", "frames 1");
			string page = game.Screen();
			Assert.Contains("\"" + T("session_on") + "\" facebookBtnStyle", page);
			Assert.Contains("\"" + T("session_on_as") + "Tiago Ferreira\"", page);
			game.Run("tap facebookBtnStyle", "frames 1");
			Assert.Contains("\"" + T("session_off") + "\" facebookBtnStyle", game.Screen());
			Assert.DoesNotContain("Tiago Ferreira", game.Screen());
		}
	}

	[Fact]
	public void TheMainMenuShareButtonPostsTheGame()
	{
		using (Session game = new Session())
		{
			Assert.Contains("[facebook] feed post", game.Run("tap facebookBtnStyle"));
		}
	}

	[Fact]
	public void TheResultsShowTheLevelsRankingWhoseRowsBragOrInvite()
	{
		using (Session game = new Session())
		{
			StartServer(game);
			LogIn(game);
			game.CompleteLevelOne();
			game.Run("wait 0.2");
			string results = game.Screen();
			int score = Session.Find<CurrentGameData>().pontuacao;
			// The rows are a friend with a score, the player's own row in its own style, and a
			// friend with no score, shown by name alone.
			Assert.Contains("\"Ana Martins\\n1450\" fundoLinhaPontuacaoStyle", results);
			Assert.Contains("\"Tiago Ferreira\\n" + score + "\" fundoLinhaPontuacaoJogadorStyle", results);
			Assert.Contains("\"Bruno Sousa\" fundoLinhaPontuacaoStyle", results);

			// Tapping the player's row posts to the feed; tapping a friend's row sends an app
			// request to that friend's id.
			Assert.Contains("[facebook] feed post", game.Run("tap fundoLinhaPontuacaoJogadorStyle"));
			Assert.Contains("[facebook] app request to 100000000000004", game.Run("tap Carla Pinto\\n150"));
			Assert.Contains("[facebook] app request to 100000000000003", game.Run("tap Bruno Sousa"));
			Assert.Contains("[facebook] app request to all friends", game.Run("tap botaoInviteAllStyle"));
		}
	}

	[Fact]
	public void WithTheServerDownTheErrorAndRetryShowAndRetryFetchesOnceItRuns()
	{
		using (Session game = new Session())
		{
			HttpListener server = StartServer(game);
			// Keeps the address before closing, so the server can be restarted on the same port
			// the game already points at.
			string prefix = System.Linq.Enumerable.First(server.Prefixes);
			server.Close();
			LogIn(game);
			game.CompleteLevelOne();
			string failed = game.Run("wait 0.2", "screen");
			Assert.Contains(T("erro_conexao"), failed);
			Assert.Contains("\"" + T("try_again") + "\" retryBtnStyle", failed);

			StartServer(game, new Uri(prefix).Port);
			game.Run("tap retryBtnStyle", "wait 0.2");
			Assert.Contains("\"Ana Martins\\n1450\"", game.Screen());
		}
	}

	[Fact]
	public void AHighScoreRowOpensThatLevelsOnlineTableAndBackReturns()
	{
		using (Session game = new Session())
		{
			StartServer(game);
			LogIn(game);
			game.CompleteLevelOne();
			game.Run("wait 0.2");
			int score = Session.Find<CurrentGameData>().pontuacao;
			game.Run("tap exitButtonStyle", "wait 2");
			game.Open("pontuacaoBtnStyle");
			// Taps the high-score row of level 1, whose online table the following asserts read.
			game.Open("noBtnStyle", 1);
			game.Run("wait 0.5");
			Assert.Equal(MenuScreen.PontuacaoOnline, Session.Find<MenuScreens>().selectedScreen);
			string table = game.Screen();
			Assert.Contains(T("pontuacao_online") + " 1", table);
			Assert.Contains("\"Tiago Ferreira\\n" + score + "\"", table);
			Assert.Contains("\"Ana Martins\\n1450\"", table);
			game.Open("okBtnStyle");
			Assert.Equal(MenuScreen.Pontuacao, Session.Find<MenuScreens>().selectedScreen);
		}
	}
}
