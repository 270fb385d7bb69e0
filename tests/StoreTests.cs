/*
 * Exercises the store, the purchase flow, ad display and the remove-ads subscription through a
 * Session, checking the screen printout and log lines such as purchase, [dialog] and [ad].
 * Purchases end unpaid unless AndroidInAppPurchaseManager.paidForTests is set, and every Session
 * resets that flag to false. The subscription's end date is kept in CryptoPlayerPrefs under
 * DataFimSubscricaoRemoverPublicidade. Tests read it, write it or let iCloud data set it, then
 * check AdmobHandler.enableAds and the ad log against it.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using ZKWCryptoPlayerPrefs;

public class StoreTests
{
	/// <summary>
	/// Translates a key and writes its newlines as backslash-n, so the result can be matched inside
	/// the quoted labels of the screen printout.
	/// </summary>
	static string T(string key)
	{
		return LanguageHandler.Translate(key).Replace("\n", "\\n");
	}

	/// <summary>
	/// Reads how many of a power-up the live PowerUpsManager holds.
	/// </summary>
	static int Stock(PowerUp powerUp)
	{
		return Session.Find<PowerUpsManager>().GetAvailablePowerUps(powerUp);
	}

	[Fact]
	public void TheStoreShowsItsOffersAndAPurchaseEndsUnpaidWithNoStockChange()
	{
		using (Session game = new Session())
		{
			game.Open("storeBtnStyle");
			string store = game.Screen();
			// The store must show the remove-ads offer with its yearly price and three item
			// buttons labelled 0. It must also show a pack button and the first item's price and
			// quantity.
			Assert.Contains("\"" + T("SUBSCREVER_REMOVER_PUBLICIDADE") + "\" btnRemoverPublicidadeFundoStyle", store);
			Assert.Contains("\"1,99 € / ano\" btnRemoverPublicidadePrecoStyle", store);
			Assert.Equal(3, store.Split("\"0\" btnEscolherItemLojaStyle").Length - 1);
			Assert.Contains("btnEscolherItemLojaPackStyle", store);
			Assert.Contains("\"0,89 €\" fundoItenCompraLojaStyle", store);
			Assert.Contains("\"x 200\" descricaoItemCompraLojaStyle", store);

			// Picking the first item and tapping its buy area logs a purchase of
			// velocidade_pack_1. Because it goes unpaid, the payment-failure dialog appears.
			game.Run("tap btnEscolherItemLojaStyle", "frames 1");
			string bought = game.Run("tap fundoItenCompraLojaStyle", "wait 0.5");
			Assert.Contains("purchase defendecatedral.velocidade_pack_1", bought);
			Assert.Contains("[dialog] " + T("FALHA_PAGAMENTO_TITULO"), bought);
			// The remove-ads purchase is logged too, yet neither the stock nor the stored end date
			// changes.
			Assert.Contains("purchase defendecatedral.removeads", game.Run("tap btnRemoverPublicidadeFundoStyle", "wait 0.5"));
			Assert.Equal(0, Stock(PowerUp.Velocidade));
			Assert.Equal("", CryptoPlayerPrefs.GetString("DataFimSubscricaoRemoverPublicidade", ""));

			// The store's own help steps through one page per offer text, and OK returns to Loja
			// rather than the main menu.
			game.Open("btnAjudaStyle");
			Assert.Equal(MenuScreen.AjudaLoja, Session.Find<MenuScreens>().selectedScreen);
			foreach (string key in new[] { "TEXTO_AJUDA_LOJA_VELOCIDADE", "TEXTO_AJUDA_LOJA_PONTOS", "TEXTO_AJUDA_LOJA_MISTO" })
			{
				game.Open("ajudaAvancarStyle");
				Assert.Contains(T(key), game.Screen());
			}
			game.Open("ajudaOKStyle");
			Assert.Equal(MenuScreen.Loja, Session.Find<MenuScreens>().selectedScreen);
		}
	}

	[Fact]
	public void PaidPacksAddTheirPowerUpsAndAreConsumedAndRemoveAdsStopsAdsForAYear()
	{
		using (Session game = new Session())
		{
			// With this flag set, purchases succeed.
			AndroidInAppPurchaseManager.paidForTests = true;
			game.Open("storeBtnStyle");
			// The pack screen's second buy area grants 20 each of Vida, Velocidade and Pontos. The
			// purchase must then be gone from the inventory, which means it was consumed.
			game.Run("tap btnEscolherItemLojaPackStyle", "frames 1", "tap fundoItenCompraLojaStyle 2", "wait 0.5");
			Assert.Equal(new[] { 20, 20, 20 }, new[] { Stock(PowerUp.Vida), Stock(PowerUp.Velocidade), Stock(PowerUp.Pontos) });
			Assert.Empty(AndroidInAppPurchaseManager.instance.inventory.purchases);

			// Remove-ads stores an end date of exactly one year from today and turns ads off.
			game.Run("tap btnRemoverPublicidadeFundoStyle", "wait 0.5");
			DateTime end = DateTime.Parse(CryptoPlayerPrefs.GetString("DataFimSubscricaoRemoverPublicidade", ""));
			Assert.Equal(DateTime.Today.AddYears(1), end);
			Assert.False(AdmobHandler.enableAds);
			// After a frame, the store shows the valid-until text with that date in short date
			// form. A banner screen opened afterwards logs no ad.
			Assert.Contains(T("REMOVER_PUBLICIDADE_VALIDA_ATE") + end.ToShortDateString(), game.Run("frames 1", "screen"));
			game.Open("okBtnStyle");
			Assert.DoesNotContain("[ad]", game.Open("pontuacaoBtnStyle"));
		}
	}

	[Fact]
	public void AdsShowOnTheMenusThePauseAndTheEndOfALevelButNotWhileRemoveAdsIsValid()
	{
		using (Session game = new Session())
		{
			// Without a subscription, the score and achievements screens show a banner that is
			// removed on leaving. Leaving the level choice or help screen, by button or by Escape,
			// shows an interstitial.
			string said = game.Open("pontuacaoBtnStyle");
			Assert.Contains("[ad] banner", said);
			Assert.Contains("[ad] banner removed", game.Open("okBtnStyle"));
			Assert.Contains("[ad] banner", game.Open("conquistasBtnStyle"));
			game.Open("okBtnStyle");
			game.Open("startGameBtnStyle");
			Assert.Contains("[ad] interstitial", game.Open("backBtnStyle"));
			game.Open("ajudaBtnStyle");
			Assert.Contains("[ad] interstitial", game.Run("key Escape", "wait 1"));

			game.StartLevel(1);
			game.Run("tap " + T("comecar_jogar"));
			// Escape during play pauses with a banner and a continue button. After continuing,
			// playing the ten saves through to the level's end logs an interstitial.
			said = game.Run("key Escape", "frames 1");
			Assert.Contains("[ad] banner", said);
			Assert.Contains("button [737,497,144,144] \"\" continueButtonStyle", game.Screen());
			game.Run("tap continueButtonStyle");
			Assert.Contains("[ad] interstitial", game.Said(() => game.PlayShots(10, true)));

			// An end date three days ahead plus a Restart must silence every ad along the same
			// path, including the exit at the end of the level.
			CryptoPlayerPrefs.SetString("DataFimSubscricaoRemoverPublicidade", DateTime.Today.AddDays(3).ToString());
			game.Restart();
			said = game.Open("pontuacaoBtnStyle") + game.Open("okBtnStyle") + game.Open("startGameBtnStyle") + game.Open("backBtnStyle");
			game.StartLevel(1);
			said += game.Run("tap " + T("comecar_jogar"), "key Escape", "frames 1");
			// With no banner, the pause screen places continue at y 574 instead of 497.
			Assert.Contains("button [737,574,144,144] \"\" continueButtonStyle", game.Screen());
			game.Run("tap continueButtonStyle");
			said += game.Said(() => game.PlayShots(10, true)) + game.Run("wait 5", "tap exitButtonStyle", "wait 1");
			Assert.DoesNotContain("[ad]", said);
			game.Open("storeBtnStyle");
			// After the restart, the store reads the date from prefs and shows it as the
			// valid-until date.
			Assert.Contains(T("REMOVER_PUBLICIDADE_VALIDA_ATE") + DateTime.Today.AddDays(3).ToShortDateString(), game.Screen());
		}
	}

	[Fact]
	public void TheIOSStoreListsPricesAndAnswersUnpaid()
	{
		using (Session game = new Session())
		{
			// A directly created IOSStoreManager gives a fixed price text for VIDAS_PACK_1. Buying
			// it shows the payment-failure dialog and adds no stock.
			IOSStoreManager store = new IOSStoreManager();
			Assert.Equal("0,89 €", store.GetProductPriceText(GeneralStoreManager.VIDAS_PACK_1));
			Assert.Contains("[dialog] " + T("FALHA_PAGAMENTO_TITULO"), game.Said(() => store.BuyProduct(GeneralStoreManager.VIDAS_PACK_1)));
			Assert.Equal(0, Stock(PowerUp.Vida));
		}
	}

	[Fact]
	public void ICloudSavesAndPostsANewerEndDateAndSendsAnOlderOneBack()
	{
		using (Session game = new Session())
		{
			// The dates use DateTime's default ToString, the same form the test above parses the
			// stored end date from.
			string newer = DateTime.Today.AddDays(20).ToString(), older = DateTime.Today.AddDays(-40).ToString();
			// The iCloud key is set before any ICloudHandler exists. Two frames after one is
			// created, the newer date has been copied into prefs and ads are off.
			iCloudManager.instance.setString("RemoveAdsSubscriptionEndDate", newer);
			new GameObject("ICloudHandler").AddComponent<ICloudHandler>();
			game.Run("frames 2");
			Assert.Equal(newer, CryptoPlayerPrefs.GetString("DataFimSubscricaoRemoverPublicidade", ""));
			Assert.False(AdmobHandler.enableAds);

			// An older date put into iCloud later does not replace the local one. The handler
			// writes the newer date back, which shows up in the icloud.txt file the session named
			// through GK_ICLOUD.
			iCloudManager.instance.setString("RemoveAdsSubscriptionEndDate", older);
			game.Run("frames 1");
			Assert.Contains("RemoveAdsSubscriptionEndDate\t" + newer, File.ReadAllText(Path.Combine(game.Dir, "icloud.txt")));
		}
	}
}
