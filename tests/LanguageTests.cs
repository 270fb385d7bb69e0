/*
 * Checks that the game shows texts from the string table of the language given to Session, and
 * that each level's loading and pre-level screens list that level's objectives. VisitEveryScreen
 * walks the menu screens and one level, collecting everything they printed.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Xunit;

public class LanguageTests
{
	/// <summary>Goes through every screen of the menu and of a level, and returns what they showed.</summary>
	static string VisitEveryScreen(Session game)
	{
		string seen = game.Screen();
		foreach (string[] visit in new[] {
			new[] { "pontuacaoBtnStyle", "noBtnStyle", "okBtnStyle", "okBtnStyle" },
			new[] { "conquistasBtnStyle", "okBtnStyle" },
			new[] { "storeBtnStyle", "btnAjudaStyle", "ajudaAvancarStyle", "ajudaAvancarStyle", "ajudaAvancarStyle", "ajudaOKStyle", "okBtnStyle" },
			new[] { "definicoesBtnStyle", "okBtnStyle" },
			new[] { "ajudaBtnStyle", "ajudaAvancarStyle", "ajudaAvancarStyle", "ajudaOKStyle" } })
			foreach (string button in visit)
				seen += game.Open(button) + game.Screen();
		game.Open("startGameBtnStyle");
		game.Run("tap levelBtnStyle");
		// Runs up to 60 single frames until the level's CurrentGameData exists, keeping what each
		// frame showed.
		for (int f = 0; f < 60 && Session.Find<CurrentGameData>() == null; f++)
			seen += game.Run("frames 1", "screen");
		// Starts play, pauses with Escape and continues, so the pause screen is collected too.
		seen += game.Run("wait 1", "screen", "tap " + LanguageHandler.Translate("comecar_jogar"), "frames 1", "screen", "key Escape", "frames 1", "screen", "tap continueButtonStyle");
		seen += game.Said(() => game.PlayShots(10, true));
		seen += game.Run("wait 5", "screen", "tap botaoFecharPopupPowerUp", "frames 1", "screen", "tap exitButtonStyle", "screen", "wait 1", "screen");
		return seen;
	}

	[Theory]
	[InlineData("en_GB.UTF-8", "english")]
	[InlineData("pt_PT.UTF-8", "portuguese")]
	public void EveryScreenShowsTheDevicesLanguageAndNoKey(string lang, string file)
	{
		using (Session game = new Session(lang))
		{
			XElement strings = XElement.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "Strings", file + ".xml"));
			string seen = VisitEveryScreen(game);
			Assert.DoesNotContain("Translation", seen);
			foreach (string key in new[] { "comecar_jogar", "nivel1_obj1", "nivel1_obj3", "a_carregar", "sound_on", "pontos_small", "conquista_0_titulo", "TEXTO_AJUDA_LOJA_MISTO", "titulo_atencao_ao_lixo", "iniciar_sessao", "tamanho", "pontuacao_online", "nivel" })
				Assert.Contains(strings.Element(key).Value.Replace("\n", "\\n"), seen);
		}
	}

	[Fact]
	public void TheLoadingAndPreLevelScreensOfEachLevelListItsObjectives()
	{
		using (Session game = new Session())
		{
			for (int level = 1; level <= 10; level++)
			{
				Session.Find<MyHighScores>().UnlockLevel(level);
				game.Open("startGameBtnStyle");
				game.Run("tap levelBtnStyle " + level);
				for (int f = 0; f < 60 && Session.Find<CurrentGameData>() == null; f++)
					game.Run("frames 1");
				string loader = game.Screen(), ready = game.Run("wait 0.5", "screen");
				// Levels 1, 2 and 5 have three objectives and the others four; for level 3 this
				// checks nivel3_obj1 to nivel3_obj4.
				for (int i = 1; i <= (level == 1 || level == 2 || level == 5 ? 3 : 4); i++)
				{
					string objective = "\"" + LanguageHandler.Translate("nivel" + level + "_obj" + i) + "\" lblInstrucoesJogo";
					Assert.Contains(objective, loader);
					Assert.Contains(objective, ready);
				}
				// Returns to a fresh start before the next level, which the loop unlocks first.
				game.Restart();
			}
		}
	}
}
