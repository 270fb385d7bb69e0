using System.Linq;
using Xunit;

public class AchievementTests
{
	static string Title(int i)
	{
		return LanguageHandler.Translate("conquista_" + i + "_titulo");
	}

	/// <summary>
	/// Counts the occurrences of part in text, since splitting gives one more piece than there are
	/// matches: "a x b x" split on " x" gives 3 pieces, so 2.
	/// </summary>
	static int Count(string text, string part)
	{
		return text.Split(part).Length - 1;
	}

	[Fact]
	public void ANewInstallListsAll22LockedAndTheGooglePlayButtonPrintsTheStandInsAchievements()
	{
		using (Session game = new Session())
		{
			game.Open("conquistasBtnStyle");
			string list = game.Screen();
			for (int i = 0; i < 22; i++)
			{
				Assert.Contains("\"" + Title(i) + "\" TituloStyle", list);
				Assert.Contains("\"" + LanguageHandler.Translate("conquista_" + i + "_descricao") + "\" ElementosStyle", list);
			}
			Assert.Equal(22, Count(list, " iconeConquistaBloqueada"));
			Assert.Contains("[googleplay]", game.Run("tap gameCenterBtnStyle"));
		}
	}

	[Fact]
	public void CompletingLevelOneUnlocksWithOneBannerEachAndTheyStayUnlocked()
	{
		using (Session game = new Session())
		{
			game.CompleteLevelOne();
			string shown = game.Run("tap exitButtonStyle");
			// Reads the screen after each of 450 single frames so that every banner is caught
			// while it is up. A banner shows its quoted title at the end of a line, unlike the
			// list, where a style name follows it.
			for (int f = 0; f < 450; f++)
				shown += game.Run("frames 1", "screen");
			Assert.Equal(MenuScreen.Entrada, Session.Find<MenuScreens>().selectedScreen);
			foreach (int i in new[] { 3, 16, 21 })
				Assert.Contains("\"" + Title(i) + "\"\n", shown);
			Assert.DoesNotContain("\"" + Title(4) + "\"\n", shown);

			game.Open("conquistasBtnStyle");
			Assert.Equal(3, Count(game.Screen(), " iconeConquistaDesbloqueada"));
			// Restart checks that the three unlocks survive a new start and do not show their
			// banners again.
			game.Restart();
			game.Open("conquistasBtnStyle");
			string list = game.Screen();
			Assert.Equal(3, Count(list, " iconeConquistaDesbloqueada"));
			Assert.DoesNotContain("\"" + Title(3) + "\"\n", list);
		}
	}

	[Fact]
	public void TheGooglePlaySyncSendsTheReachedStepsOnce()
	{
		using (Session game = new Session())
		{
			game.CompleteLevelOne();
			GooglePlayManager googlePlay = GooglePlayManager.instance;
			// Steps are 10, 10 and 1 for the reached achievements, and achievement 17 was never
			// sent; leaving the results afterwards sends nothing again.
			Assert.Equal(10, googlePlay.GetAchievementd("YOUR_ACHIEVEMENT_ID_3").currentSteps);
			Assert.Equal(10, googlePlay.GetAchievementd("YOUR_ACHIEVEMENT_ID_7").currentSteps);
			Assert.Equal(1, googlePlay.GetAchievementd("YOUR_ACHIEVEMENT_ID_16").currentSteps);
			Assert.Null(googlePlay.GetAchievementd("YOUR_ACHIEVEMENT_ID_17"));
			string again = game.Run("tap exitButtonStyle", "wait 2");
			Assert.DoesNotContain("[googleplay] achievement", again);
		}
	}

	[Fact]
	public void ProgressCountsEachAchievementsOwnStepsUpToItsGoalAndAnUnlockedOneStaysAtItsGoal()
	{
		using (Session game = new Session())
		{
			Achievements achievements = Session.Find<Achievements>();
			PersistantGameData data = Session.Find<PersistantGameData>();
			MyHighScores scores = Session.Find<MyHighScores>();
			data.maxDefesasSeguidas = 60;
			data.rematesDefendidos = 700;
			data.tempoJogado = 3690;
			scores.AddHighScore(3, 500, 1);
			scores.AddHighScore(5, 900, 3);
			// One value per achievement in index order; the 61.5 entries equal the 3690 set above
			// divided by 60.
			float[] expected = { 0, 0, 0, 10, 50, 60, 60, 100, 500, 700, 700, 700, 30, 60, 61.5f, 61.5f, 0, 1, 1, 0, 0, 1 };
			Assert.Equal(expected, Enumerable.Range(0, 22).Select(i => achievements.GetAchievementProgress(i)).ToArray());

			game.Open("definicoesBtnStyle");
			game.Run("tap facebookBtnStyle", "frames 1");
			// The first tap logs in and sets achievement 0 to 1; once CheckNewAchievements has
			// unlocked it, logging out leaves it at 1.
			Assert.Equal(1, achievements.GetAchievementProgress(0));
			achievements.CheckNewAchievements();
			game.Run("tap facebookBtnStyle", "frames 1");
			Assert.False(Session.Find<FacebookHandler>().isLoggedIn());
			Assert.Equal(1, achievements.GetAchievementProgress(0));
			Assert.Equal(0, achievements.GetAchievementProgress(1));
		}
	}
}
