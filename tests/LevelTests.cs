/*
 * Plays levels through a Session: the level grid and its locks, a full run of level one whose
 * result is kept after a restart, touch saves, the results buttons, lives, pause timing and
 * power-ups. Tests reach a level through StartLevel, CompleteLevelOne or menu taps. They read the
 * HUD and results as screen text alongside the CurrentGameData fields.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
	static string T(string key)
	{
		return LanguageHandler.Translate(key);
	}

	[Fact]
	public void LevelGridOpensOnlyLevelOneAndALockedTileStartsNothing()
	{
		using (Session game = new Session())
		{
			game.Open("startGameBtnStyle");
			string grid = game.Screen();
			// A new install shows ten level tiles, nine of them locked.
			Assert.Equal(10, grid.Split("levelBtnStyle").Length - 1);
			Assert.Equal(9, grid.Split(" cadeado").Length - 1);
			// Tapping the locked level 2 tile plays the click sound but stays on the grid and
			// loads no level.
			Assert.Contains("[audio] play au_menuClick", game.Open("levelBtnStyle", 2));
			Assert.Equal(MenuScreen.EscolherNivel, Session.Find<MenuScreens>().selectedScreen);
			Assert.Null(Session.Find<CurrentGameData>());
		}
	}

	[Fact]
	public void LevelOneIsLoadedPlayedToTheEndAndItsResultKept()
	{
		using (Session game = new Session())
		{
			game.Open("startGameBtnStyle");
			game.Run("tap levelBtnStyle");
			// Runs up to 60 single frames until the level's CurrentGameData exists.
			for (int f = 0; f < 60 && Session.Find<CurrentGameData>() == null; f++)
				game.Run("frames 1");
			string loader = game.Screen();
			Assert.Contains(T("a_carregar"), loader);
			Assert.Contains(T("nivel1_obj1"), loader);

			game.Run("wait 1");
			string ready = game.Screen();
			Assert.Contains(T("nivel1_obj3"), ready);
			Assert.Contains("\"0\" lblPowerUpVida", ready);
			game.Run("tap " + T("comecar_jogar"));
			CurrentGameData data = Session.Find<CurrentGameData>();
			Assert.Equal(GameState.Playing, data.gameState);

			game.PlayShots(4, true);
			string hud = game.Screen();
			// After four saves the multiplier reads x2 and the counter shows 4 of the 10-save
			// goal.
			Assert.Contains("\"x2\" multiplicadorLabelStyle", hud);
			Assert.Contains("\"4\" defesasFeitasLabelStyle", hud);
			Assert.Contains("\"10\" defesasObjetivoLabelStyle", hud);
			Assert.Contains("object classic_ball1", hud);
			game.PlayShots(6, true);
			// The tenth save ends the level into its finish animation; five seconds later it is
			// Finished, with three stars and a new high score.
			Assert.Equal(GameState.FinishAnimation, data.gameState);
			game.Run("wait 5");
			string results = game.Screen();
			Assert.Equal(GameState.Finished, data.gameState);
			Assert.Contains(data.pontuacao + " " + T("pontos_small"), results);
			Assert.Contains("numeroEstrelasTexture[3]", results);
			Assert.Contains(T("novo_highscore"), results);
			Assert.Contains(T("a_carregar"), game.Run("tap botaoFecharPopupPowerUp", "frames 1", "tap exitButtonStyle", "screen"));

			// After a restart the score and stars stay in the first high-score entry and level 2
			// is unlocked, so the grid drops from nine locks to eight.
			game.Restart();
			MyHighScores scores = Session.Find<MyHighScores>();
			Assert.Equal(data.pontuacao, scores.highScores[0].score);
			Assert.Equal(3, scores.highScores[0].stars);
			Assert.False(scores.highScores[1].locked);
			game.Open("startGameBtnStyle");
			string grid = game.Screen();
			Assert.Contains("numeroEstrelas[3]", grid);
			Assert.Equal(8, grid.Split(" cadeado").Length - 1);
			game.Open("backBtnStyle");
			game.Open("pontuacaoBtnStyle");
			Assert.Contains("\"" + data.pontuacao + "\" pontuacaoElementosStyle", game.Screen());
		}
	}

	[Fact]
	public void ATouchSavesAShotAndLiftingTheFingerReturnsTheKeeper()
	{
		// This seed's first two shots go to the top left.
		using (Session game = new Session(seed: 11))
		{
			game.StartLevel(1);
			CurrentGameData data = Session.Find<CurrentGameData>();
			// Holding the touch saves the first shot, leaving one saved and none missed after 2
			// seconds.
			game.Run("tap " + T("comecar_jogar"), "touch 100 330", "wait 2");
			Assert.Equal((1, 0), (data.rematesDefendidos, data.rematesFalhados));
			// Lifting the finger returns the keeper, so the second shot to the top left goes in.
			game.Run("untouch", "wait 3");
			Assert.Equal(Target.TopLeft, Session.Find<BallShootOut>().target);
			Assert.Equal((1, 1), (data.rematesDefendidos, data.rematesFalhados));
		}
	}

	[Fact]
	public void ResultsContinueRestartAndExit()
	{
		using (Session game = new Session())
		{
			game.CompleteLevelOne();
			game.Open("restartButtonStyle");
			Assert.Equal(1, Session.Find<CurrentGameData>().nivel);
			Assert.Equal(GameState.ReadyToPlay, Session.Find<CurrentGameData>().gameState);

			game.Run("tap " + T("comecar_jogar"));
			game.PlayShots(10, true);
			game.Run("wait 5");
			game.Open("continueButtonStyle");
			Assert.Equal(2, Session.Find<CurrentGameData>().nivel);

			// Escape pauses level 2 and exit leaves it. jogosFeitos then reads 3, counting both
			// runs of level 1 and this abandoned run.
			game.Run("tap " + T("comecar_jogar"), "key Escape");
			game.Open("exitButtonStyle");
			Assert.Equal(MenuScreen.Entrada, Session.Find<MenuScreens>().selectedScreen);
			Assert.Equal(3, Session.Find<PersistantGameData>().jogosFeitos);
		}
	}

	[Fact]
	public void ALivesLevelShowsHeartsAndEndsOnTheThirdMiss()
	{
		using (Session game = new Session())
		{
			Session.Find<MyHighScores>().UnlockLevel(3);
			game.StartLevel(3);
			game.Run("tap " + T("comecar_jogar"), "frames 1");
			CurrentGameData data = Session.Find<CurrentGameData>();
			// The level starts with three full hearts. One miss leaves two and an empty one, and
			// two more misses leave no lives and end the level with the retry text.
			Assert.Equal(3, game.Screen().Split(" textureVida\n").Length - 1);
			game.PlayShots(1, false);
			string hud = game.Screen();
			Assert.Equal(2, hud.Split(" textureVida\n").Length - 1);
			Assert.Contains(" textureVidaVazia", hud);
			game.PlayShots(2, false);
			Assert.Equal(0, data.vidasDisponives);
			Assert.Equal(GameState.FinishAnimation, data.gameState);
			Assert.Contains(T("tente_de_novo"), game.Run("wait 5", "screen"));
		}
	}

	[Fact]
	public void PauseStopsTimeAndContinueResumesAtTheSameSpeedWithoutCountingThePauseOrTheStartScreen()
	{
		using (Session game = new Session())
		{
			game.StartLevel(1);
			// Spends five seconds on the start screen before play, which must not count as time
			// played.
			game.Run("wait 5", "tap " + T("comecar_jogar"));
			game.PlayShots(1, true);
			CurrentGameData data = Session.Find<CurrentGameData>();
			float pausedBefore = data.tempoEmPausa;
			game.Run("background");
			Assert.Equal(GameState.Paused, data.gameState);
			Assert.Equal(0f, Time.timeScale);
			Assert.Contains("\"10\" pontuacaoLblStyle", game.Screen());
			// The five seconds in the background are added to the pause time, between 4.9 and 5.2.
			game.Run("foreground", "wait 5", "tap continueButtonStyle");
			Assert.Equal(GameState.Playing, data.gameState);
			Assert.Equal(data.timeScale, Time.timeScale);
			Assert.InRange(data.tempoEmPausa - pausedBefore, 4.9f, 5.2f);

			game.Run("frames 1", "tap pauseButtonStyle", "wait 4");
			game.Open("exitButtonStyle");
			PersistantGameData saved = Session.Find<PersistantGameData>();
			// Only the time actually played counts, between 0.5 and 3 seconds. This leaves out the
			// 5-second start screen and both pauses of 5 and 4 seconds.
			Assert.InRange(saved.tempoJogado, 0.5f, 3f);
			Assert.Equal(1, saved.rematesDefendidos);
		}
	}

	[Fact]
	public void APowerUpChangesTheLevelAndIsUsedUp()
	{
		using (Session game = new Session())
		{
			PowerUpsManager powerUps = Session.Find<PowerUpsManager>();
			powerUps.AddPowerUps(PowerUp.Velocidade, 2);
			powerUps.AddPowerUps(PowerUp.Vida, 1);
			game.StartLevel(1);
			string ready = game.Screen();
			// While some are left, the speed power-up is a tappable button; the lives one is only
			// a label at the next position.
			Assert.Contains("button [533,461,214,112] \"2\" lblPowerUpVelocidade", ready);
			Assert.Contains("label [252,461,214,112] \"1\" lblPowerUpVidas", ready);
			game.Run("tap lblPowerUpVelocidade", "frames 1");
			CurrentGameData data = Session.Find<CurrentGameData>();
			// Using it sets the level's timeScale to 0.45, and the count drops from 2 to 1, still
			// shown as a button.
			Assert.Equal(0.45f, data.timeScale, 3);
			Assert.Equal(1, powerUps.GetAvailablePowerUps(PowerUp.Velocidade));
			Assert.Contains("label [533,461,214,112] \"1\" lblPowerUpVelocidade", game.Screen());
		}
	}
}
