/*
 * Checks scoring, lives, stars, high scores and the score server by calling the game's components
 * directly after a Session has booted the scenes. Most tests enter a level through Level, which
 * unlocks it in MyHighScores, goes through the menus to it and returns the live CurrentGameData
 * that the assertions read. One test builds its LevelChecker on new GameObjects, and another
 * drives HttpHandler against local endpoints.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using Xunit;

/// <summary>The rules the jobs rest on, through the game's own components, most of them in the scenes as the host builds them.</summary>
public class RuleTests
{
	static CurrentGameData Level(Session game, int level)
	{
		Session.Find<MyHighScores>().UnlockLevel(level);
		game.StartLevel(level);
		return Session.Find<CurrentGameData>();
	}

	[Fact]
	public void SavesScoreTimesTheMultiplierWhichGrowsByStepsAndAMissCostsTenNeverBelowZero()
	{
		using (Session game = new Session())
		{
			CurrentGameData data = Level(game, 1);
			GamePlay play = Session.Find<GamePlay>();
			// The first miss comes before any points are scored, so the score stays at 0, the
			// floor for the ten-point penalty.
			play.BallFailed();
			Assert.Equal(0, data.pontuacao);
			// The multiplier is read after each shot is taken and before it is saved, which is the
			// value that save is scored with.
			float[] multipliers = new float[10];
			for (int i = 0; i < 10; i++)
			{
				play.BallShoot();
				multipliers[i] = data.multiplicador;
				play.BallDefended();
			}
			// The multiplier steps up every three saves: 1 for saves one to three, 2 for four to
			// six, 4 for seven to nine and 6 for the tenth.
			Assert.Equal(new float[] { 1, 1, 1, 2, 2, 2, 4, 4, 4, 6 }, multipliers);
			// Each save scores 10 times its multiplier: 10 × (3 + 6 + 12 + 6) = 270.
			Assert.Equal(10 * (3 * 1 + 3 * 2 + 3 * 4 + 6), data.pontuacao);
			// After the tenth shot the level has ended and the state is FinishAnimation.
			Assert.Equal(GameState.FinishAnimation, data.gameState);
			// A later miss resets the multiplier to 1 and takes 10 off the score: 270 − 10 = 260.
			play.BallFailed();
			Assert.Equal(1f, data.multiplicador);
			Assert.Equal(10 * (3 * 1 + 3 * 2 + 3 * 4 + 6) - 10, data.pontuacao);
		}
	}

	[Fact]
	public void ALivesLevelLosesALifeForAMissOrTouchedTrashWithoutLosingPointsAndEndsAtZero()
	{
		using (Session game = new Session())
		{
			CurrentGameData data = Level(game, 3);
			GamePlay play = Session.Find<GamePlay>();
			BallShootOut ball = Session.Find<BallShootOut>();
			// Level stops on the pre-level screen, so Playing is set directly before the handlers
			// are called.
			data.SetGameState(GameState.Playing);
			play.BallDefended();
			// The save scores 10. A BallShootOut miss then costs a life, leaving 2, without
			// touching the score.
			ball.BallFailed();
			Assert.Equal(new[] { 10, 2 }, new[] { data.pontuacao, data.vidasDisponives });
			// A second miss before a new shot is ready costs nothing, so one shot cannot take two
			// lives.
			ball.BallFailed();
			Assert.Equal(2, data.vidasDisponives);
			// Once the ball is ready again, touching trash and a GamePlay miss each take a life (2
			// − 2 = 0), which ends the level.
			ball.BallReadyToShoot();
			ball.TrashCollision();
			play.BallFailed();
			Assert.Equal(0, data.vidasDisponives);
			Assert.Equal(GameState.FinishAnimation, data.gameState);
		}
	}

	[Fact]
	public void TrashThatReachesTheHandsIsKnockedAwayAndCostsALife()
	{
		using (Session game = new Session())
		{
			CurrentGameData data = Level(game, 3);
			game.Run("tap " + LanguageHandler.Translate("comecar_jogar"));
			BallShootOut ball = Session.Find<BallShootOut>();
			// One saved shot is played through real input before the trash is thrown by hand.
			game.PlayShots(1, true);
			TrashShoot trash = Session.Find<TrashShoot>();
			// The trash gets the session's BallShootOut and is thrown at a random target other
			// than TopCenter. The test holds Keypad4 for TopLeft and Keypad6 for any other target.
			trash.ballShootOut = ball;
			Target target = trash.ShootToRandomTargetIgnoringTarget(Target.TopCenter);
			// The collider check is switched on so that the trash reaching the hands registers.
			ball.ignoreCollider = false;
			game.Run("hold " + (target == Target.TopLeft ? "Keypad4" : "Keypad6"), "wait 0.6");
			Assert.Equal(2, data.vidasDisponives);
			// One life is lost from three, and an x speed above 8 shows the hands knocked the
			// trash sideways.
			Assert.True(Math.Abs(trash.rigidbody.velocity.x) > 8f);
		}
	}

	[Fact]
	public void StarsAndThePassRuleFollowEachLevelsThresholds()
	{
		using (Session game = new Session())
		{
			// A fresh LevelChecker with its own CurrentGameData checks the thresholds without a
			// level running.
			LevelChecker checker = new UnityEngine.GameObject("checker").AddComponent<LevelChecker>();
			CurrentGameData data = checker.currentGameData = new UnityEngine.GameObject("data").AddComponent<CurrentGameData>();
			// Each case gives a level's saves and misses and the stars expected. On level 1 with
			// 10 saves, 0 misses give 3 stars, 1 gives 2, 3 gives 1 and 4 gives none. Level 11
			// gives none even with 99 saves.
			var cases = new (int level, int saves, int misses, int stars)[] {
				(1, 10, 0, 3), (1, 10, 1, 2), (1, 10, 3, 1), (1, 10, 4, 0), (2, 20, 2, 2), (5, 20, 4, 1), (8, 30, 3, 1),
				(3, 19, 3, 0), (3, 20, 3, 1), (3, 60, 3, 3), (6, 50, 3, 2), (9, 25, 3, 1), (9, 40, 3, 2), (10, 45, 3, 2), (10, 29, 3, 0), (11, 99, 0, 0) };
			foreach (var c in cases)
			{
				data.nivel = c.level;
				data.rematesDefendidos = c.saves;
				data.rematesFalhados = c.misses;
				// The level is paired with the stars so that a failure names its case.
				Assert.Equal((c.level, c.stars), (c.level, checker.NumberOfStars()));
				// A level counts as passed exactly when it earns at least one star.
				Assert.Equal(c.stars > 0, checker.isLevelCompleted());
			}
		}
	}

	[Fact]
	public void HighScoresKeepTheBetterScoreAndStarsApartAndOnlyLevelsTwoToTenUnlock()
	{
		using (Session game = new Session())
		{
			MyHighScores scores = Session.Find<MyHighScores>();
			// A better score with fewer stars, then a worse score with more stars, must leave 300
			// and 3, with each field's best kept on its own.
			scores.AddHighScore(2, 300, 1);
			scores.AddHighScore(2, 200, 3);
			// Level 11 lies beyond the ten entries and changes nothing, while level 10 unlocks.
			scores.UnlockLevel(11);
			scores.UnlockLevel(10);
			// The component is found again after Restart, so the values asserted come from saved
			// data.
			game.Restart();
			scores = Session.Find<MyHighScores>();
			// highScores starts at level 1, so entry 1 is level 2. Only levels 1 and 10 are
			// unlocked, while level 2's score entry stays locked.
			Assert.Equal((300, 3), (scores.highScores[1].score, scores.highScores[1].stars));
			Assert.Equal(new[] { false, true, true, true, true, true, true, true, true, false }, scores.highScores.ConvertAll(h => h.locked).ToArray());
		}
	}

	[Fact]
	public void AFailedOrBadAnswerFromTheScoreServerComesBackAsOneEntryWithTheError()
	{
		using (Session game = new Session())
		{
			// A local HttpListener on a free port answers the one request with an HTML page
			// instead of score data.
			string page = "http://127.0.0.1:" + Session.FreePort() + "/";
			HttpListener notTheServer = new HttpListener();
			notTheServer.Prefixes.Add(page);
			notTheServer.Start();
			notTheServer.GetContextAsync().ContinueWith(t => { using (StreamWriter w = new StreamWriter(t.Result.Response.OutputStream)) w.Write("<html>maintenance</html>"); });
			HttpHandler http = new HttpHandler();
			// Two servers are tried in turn, loopback port 1 and the listener, each given through
			// GK_SCORE_SERVER.
			foreach (string server in new[] { "http://127.0.0.1:1", page })
			{
				Environment.SetEnvironmentVariable("GK_SCORE_SERVER", server);
				// SetAndGetScore is an iterator, so calling MoveNext until it returns false runs
				// it to the end without Unity's scheduler.
				IEnumerator call = http.SetAndGetScore("100000000000001", 10, 1, 1);
				while (call.MoveNext()) { }
				// Either failure must leave exactly one entry whose error text is not empty.
				Assert.Single(http.scoreList);
				Assert.NotEqual(string.Empty, http.scoreList[0].error);
			}
			notTheServer.Close();
		}
	}
}
