/*
 * Drives the game's menus through a Session by typing tap, key and wait commands, then reads the
 * printed screen and the screen that MenuScreens has selected. Each test starts its own Session
 * inside using, so the saved data and engine state are dropped when the test ends.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Looks up MenuScreens again on every call, so the result reflects the state after each
	/// command or Restart.
	/// </summary>
	static MenuScreen Shown()
	{
		return Session.Find<MenuScreens>().selectedScreen;
	}

	[Fact]
	public void MainMenuOpensEachScreenAndItsBackButtonOrEscapeReturns()
	{
		using (Session game = new Session())
		{
			// Before any screen is opened, the main-menu printout must show the start button and
			// an fps label.
			string menu = game.Screen();
			Assert.Contains("startGameBtnStyle", menu);
			Assert.Contains("\"fps: ", menu);
			// Each entry pairs a main-menu button with the screen it should open and the button
			// that leaves that screen. A null back button stands for the help screen, which this
			// test leaves with Escape instead.
			var screens = new (string button, MenuScreen screen, string back)[] {
				("startGameBtnStyle", MenuScreen.EscolherNivel, "backBtnStyle"),
				("pontuacaoBtnStyle", MenuScreen.Pontuacao, "okBtnStyle"),
				("conquistasBtnStyle", MenuScreen.Conquistas, "okBtnStyle"),
				("storeBtnStyle", MenuScreen.Loja, "okBtnStyle"),
				("definicoesBtnStyle", MenuScreen.Definicoes, "okBtnStyle"),
				("ajudaBtnStyle", MenuScreen.Ajuda, null),
			};
			foreach (var s in screens)
			{
				game.Open(s.button);
				Assert.Equal(s.screen, Shown());
				// 0.2 seconds after leaving, the old screen is still selected. Entrada only
				// returns after a further second, so the switch waits out the transition rather
				// than happening on the tap.
				game.Run(s.back == null ? "key Escape" : "tap " + s.back, "wait 0.2");
				Assert.Equal(s.screen, Shown());
				game.Run("wait 1");
				Assert.Equal(MenuScreen.Entrada, Shown());
			}
			// Escape on the main menu itself must ask the engine to quit rather than change
			// screen.
			game.Run("key Escape");
			Assert.True(Engine.QuitRequested);
		}
	}

	[Fact]
	public void HelpGoesForwardAndBackThroughItsThreePagesAndOkReturns()
	{
		using (Session game = new Session())
		{
			game.Open("ajudaBtnStyle");
			// The first help page has no back button, and two forward taps reach the third page,
			// which shows OK.
			Assert.DoesNotContain("ajudaRecuarStyle", game.Screen());
			game.Open("ajudaAvancarStyle");
			game.Open("ajudaAvancarStyle");
			Assert.Contains("ajudaOKStyle", game.Screen());
			// One step back brings the forward button back. Forward again and then OK returns to
			// the main menu.
			game.Open("ajudaRecuarStyle");
			Assert.Contains("ajudaAvancarStyle", game.Screen());
			game.Open("ajudaAvancarStyle");
			game.Open("ajudaOKStyle");
			Assert.Equal(MenuScreen.Entrada, Shown());
		}
	}

	[Fact]
	public void SettingsToggleSoundKeepVibrationAndResizeTheScreenOnLeaving()
	{
		using (Session game = new Session())
		{
			game.Open("definicoesBtnStyle");
			// The labels are fetched through the translator, so the checks hold in whatever
			// language the session was booted with.
			string on = LanguageHandler.Translate("sound_on"), off = LanguageHandler.Translate("sound_off");
			// One frame lets the button's label redraw before the screen is read. The first tap
			// mutes the listener and the second restores volume 1.
			game.Run("tap somBtnStyle", "frames 1");
			Assert.Equal(0f, AudioListener.volume);
			Assert.Contains("\"" + off + "\"", game.Screen());
			game.Run("tap somBtnStyle");
			Assert.Equal(1f, AudioListener.volume);

			game.Run("tap vibrationBtnStyle", "frames 1");
			Assert.Contains("\"" + LanguageHandler.Translate("vibration_off") + "\"", game.Screen());
			// Restart boots again on the same prefs file, so a vibration label that survives it
			// shows the setting was saved, not only held in memory.
			game.Restart();
			game.Open("definicoesBtnStyle");
			Assert.Contains("\"" + LanguageHandler.Translate("vibration_off") + "\"", game.Screen());

			// Tapping resolucao75Style leaves the width at 1280 until OK is pressed. Leaving the
			// screen applies 960 by 540, and 960 is 1280 × 0.75.
			game.Run("tap resolucao75Style");
			Assert.Equal(1280, UnityEngine.Screen.width);
			game.Open("okBtnStyle");
			Assert.Equal(960, UnityEngine.Screen.width);
			Assert.Equal(540, UnityEngine.Screen.height);
			Assert.Contains("startGameBtnStyle", game.Screen());
		}
	}
}
