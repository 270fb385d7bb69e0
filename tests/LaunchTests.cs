/*
 * Checks the rating prompt that appears after a number of starts, how each answer decides when it
 * returns, and the Google Play sign-in and leaderboard buttons. The tests restart a Session and
 * read the dialog and service lines it prints.
 */
using UnityEngine;
using Xunit;

public class LaunchTests
{
	static string T(string key)
	{
		return LanguageHandler.Translate(key);
	}

	static string RateDialog()
	{
		return "[dialog] " + T("AVALIAR_APP_TITULO");
	}

	/// <summary>Starts the host again the given number of times; true when any of those starts asked for a rating.</summary>
	static bool PromptedIn(Session game, int starts)
	{
		bool prompted = false;
		for (int i = 0; i < starts; i++)
		{
			game.Restart();
			prompted |= game.Run("wait 2").Contains(RateDialog());
		}
		return prompted;
	}

	[Fact]
	public void TheSeventhStartAsksForARatingAndTheAnswerDecidesWhenItReturns()
	{
		using (Session game = new Session())
		{
			// The first start and five restarts stay quiet; the seventh start asks after more than
			// 0.5 seconds and by 1.5 seconds.
			Assert.DoesNotContain(RateDialog(), game.Run("wait 2"));
			Assert.False(PromptedIn(game, 5));
			game.Restart();
			Assert.DoesNotContain(RateDialog(), game.Run("wait 0.5"));
			Assert.Contains(RateDialog(), game.Run("wait 1"));

			game.Run("answer remind");
			// After remind, the start counter reads 3; three more starts stay quiet and the fourth
			// asks again.
			Assert.Equal(3, PlayerPrefs.GetInt("NumeroExecucoesJogo"));
			Assert.False(PromptedIn(game, 3));
			Assert.True(PromptedIn(game, 1));
			Assert.Contains("[dialog] " + T("AVALIAR_APP_OBRIGADO_TITULO"), game.Run("answer rated"));
			Assert.False(PromptedIn(game, 3));

			// Setting this flag back to 1 brings the prompt back on the next start.
			PlayerPrefs.SetInt("MostrarEcraRate", 1);
			Assert.True(PromptedIn(game, 1));
			game.Run("answer declined");
			Assert.False(PromptedIn(game, 2));
		}
	}

	[Fact]
	public void EachStartSignsInGooglePlayOnceAndTheLeaderboardButtonsShowTheLevelsScore()
	{
		using (Session game = new Session())
		{
			string said = game.Said(game.Restart) + game.Run("wait 1");
			// The pieces after the first match the occurrences of the sign-in line, so the restart
			// and the second after it sign in exactly once.
			Assert.Single(said.Split("[googleplay] signed in")[1..]);
			// A second scene holding the persistent objects: each copy destroys itself.
			foreach (System.Type type in new[] { typeof(GameSettings), typeof(PowerUpsManager), typeof(GooglePlayGames) })
				Assert.False(new GameObject(type.Name).AddComponent(type));
			game.CompleteLevelOne();
			string leaderboard = "[googleplay] leaderboard leaderboard_level1_highscores: Tiago Ferreira " + Session.Find<CurrentGameData>().pontuacao;
			Assert.Contains(leaderboard, game.Run("tap gameCenterButtonStyle"));
			Assert.DoesNotContain("signed in", game.Run("tap exitButtonStyle", "wait 2"));
			game.Open("pontuacaoBtnStyle");
			Assert.Contains(leaderboard, game.Run("tap gameCenterBtnStyle"));
		}
	}
}
