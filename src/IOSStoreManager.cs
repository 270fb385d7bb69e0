/*
 * Connects the game to the in-app purchase plugin. Init registers the product ids and the bought,
 * failed and initialized listeners, then loads the store. The lojaPronta flag is set once products
 * exist or the store reports it is initialized, and it gates price lookups and purchases. Each
 * bought product id becomes power-up grants through PowerUpsManager, followed by a success
 * message.
 */
using System.Collections.Generic;
using UnityEngine;

public class IOSStoreManager : GeneralStoreManager {

	static Dictionary<string, int> ProductRewards;

	public IOSStoreManager() {
		// Cleared first; Init may set it back to true at once when products are already loaded.
		lojaPronta = false;
		Init();
	}

	public static void Init() {
		// A non-empty product list means the store was already loaded, so ids and listeners are
		// not registered again.
		if (InAppPurchaseManager.instance.products.Count > 0) {
			lojaPronta = true;
			return;
		}

		InAppPurchaseManager.instance.addProductId(REMOVE_ADS_PACK);
		InAppPurchaseManager.instance.addProductId(VIDAS_PACK_1);
		InAppPurchaseManager.instance.addProductId(VIDAS_PACK_2);
		InAppPurchaseManager.instance.addProductId(VIDAS_PACK_3);
		InAppPurchaseManager.instance.addProductId(VIDAS_PACK_4);
		
		InAppPurchaseManager.instance.addProductId(VELOCIDADE_PACK_1);
		InAppPurchaseManager.instance.addProductId(VELOCIDADE_PACK_2);
		InAppPurchaseManager.instance.addProductId(VELOCIDADE_PACK_3);
		InAppPurchaseManager.instance.addProductId(VELOCIDADE_PACK_4);
		
		InAppPurchaseManager.instance.addProductId(PONTOS_PACK_1);
		InAppPurchaseManager.instance.addProductId(PONTOS_PACK_2);
		InAppPurchaseManager.instance.addProductId(PONTOS_PACK_3);
		InAppPurchaseManager.instance.addProductId(PONTOS_PACK_4);

		InAppPurchaseManager.instance.addProductId(MIXED_PACK_1);
		InAppPurchaseManager.instance.addProductId(MIXED_PACK_2);
		InAppPurchaseManager.instance.addProductId(MIXED_PACK_3);
		InAppPurchaseManager.instance.addProductId(MIXED_PACK_4);

		//add event listeners
		InAppPurchaseManager.instance.addEventListener("product_bought", ProdutoComprado);
		InAppPurchaseManager.instance.addEventListener("transaction_failed", TransacaoFalhou);
		InAppPurchaseManager.instance.addEventListener("store_kit_initialized", LojaInicializada);

		//load store
		InAppPurchaseManager.instance.loadStore();
	}
	
	static void LojaInicializada(CEvent e) {
		lojaPronta = true;
	}

	static void ProdutoComprado(CEvent e) {
		// Closes the waiting message opened by BuyProduct before the result message appears.
		IOSNative.dismissCurrentAlert();

		IOSStoreKitResponce responce = e.data as IOSStoreKitResponce;
		
		Debug.Log("STORE KIT GOT BUY: "+responce.productIdentifier);

		// Looked up at purchase time, so the grant goes to the PowerUpsManager in the current
		// scene.
		PowerUpsManager powerUpsManager = GameObject.FindObjectOfType(typeof(PowerUpsManager)) as PowerUpsManager;
		
		// Single-type packs grant 10, 30, 80 or 200. Mixed packs grant 5, 20, 40 or 100 of each of
		// the three types, so MIXED_PACK_2 adds 60 power-ups in all.
		switch(responce.productIdentifier) {
		case REMOVE_ADS_PACK:
			ProcessRemoveAdsBuy();
			break;

		case VIDAS_PACK_1:
			powerUpsManager.AddPowerUps(PowerUp.Vida, 10);
			break;
		case VIDAS_PACK_2:
			powerUpsManager.AddPowerUps(PowerUp.Vida, 30);
			break;
		case VIDAS_PACK_3:
			powerUpsManager.AddPowerUps(PowerUp.Vida, 80);
			break;
		case VIDAS_PACK_4:
			powerUpsManager.AddPowerUps(PowerUp.Vida, 200);
			break;

		case VELOCIDADE_PACK_1:
			powerUpsManager.AddPowerUps(PowerUp.Velocidade, 10);
			break;
		case VELOCIDADE_PACK_2:
			powerUpsManager.AddPowerUps(PowerUp.Velocidade, 30);
			break;
		case VELOCIDADE_PACK_3:
			powerUpsManager.AddPowerUps(PowerUp.Velocidade, 80);
			break;
		case VELOCIDADE_PACK_4:
			powerUpsManager.AddPowerUps(PowerUp.Velocidade, 200);
			break;
		
		case PONTOS_PACK_1:
			powerUpsManager.AddPowerUps(PowerUp.Pontos, 10);
			break;
		case PONTOS_PACK_2:
			powerUpsManager.AddPowerUps(PowerUp.Pontos, 30);
			break;
		case PONTOS_PACK_3:
			powerUpsManager.AddPowerUps(PowerUp.Pontos, 80);
			break;
		case PONTOS_PACK_4:
			powerUpsManager.AddPowerUps(PowerUp.Pontos, 200);
			break;

		case MIXED_PACK_1:
			powerUpsManager.AddPowerUps(PowerUp.Pontos, 5);
			powerUpsManager.AddPowerUps(PowerUp.Velocidade, 5);
			powerUpsManager.AddPowerUps(PowerUp.Vida, 5);
			break;
		case MIXED_PACK_2:
			powerUpsManager.AddPowerUps(PowerUp.Pontos, 20);
			powerUpsManager.AddPowerUps(PowerUp.Velocidade, 20);
			powerUpsManager.AddPowerUps(PowerUp.Vida, 20);
			break;
		case MIXED_PACK_3:
			powerUpsManager.AddPowerUps(PowerUp.Pontos, 40);
			powerUpsManager.AddPowerUps(PowerUp.Velocidade, 40);
			powerUpsManager.AddPowerUps(PowerUp.Vida, 40);
			break;
		case MIXED_PACK_4:
			powerUpsManager.AddPowerUps(PowerUp.Pontos, 100);
			powerUpsManager.AddPowerUps(PowerUp.Velocidade, 100);
			powerUpsManager.AddPowerUps(PowerUp.Vida, 100);
			break;
		}

		IOSNative.showMessage(LanguageHandler.Translate("SUCESSO_PAGAMENTO_TITULO"), LanguageHandler.Translate("SUCESSO_PAGAMENTO_MENSAGEM"));
	}
	
	static void TransacaoFalhou(CEvent e) {
		IOSNative.dismissCurrentAlert();

		IOSStoreKitResponce responce = e.data as IOSStoreKitResponce;
		
		// The body of the failure message is the store's own error text.
		IOSNative.showMessage(LanguageHandler.Translate("FALHA_PAGAMENTO_TITULO"), responce.error);
	}

	/// <summary>
	/// Scans linearly for the first product with a matching id and returns its localized price. It
	/// returns an empty string when the store is not ready or no product matches.
	/// </summary>
	public override string GetProductPriceText(string idProduct) {
		string priceText = string.Empty;
		if(lojaPronta) {
			List<ProductTemplate> products = InAppPurchaseManager.instance.products;
			for(int i=0; i<products.Count; i++) {
				if(idProduct == products[i].id) {
					return products[i].localizedPrice;
				}
			}
		}
		return priceText;
	}

	public override void BuyProduct(string idProduct) {
		// Before the store is ready the request is dropped without any message.
		if(lojaPronta) {
			IOSNative.showMessage(LanguageHandler.Translate("A_FAZER_PAGAMENTO_TITULO"), LanguageHandler.Translate("A_FAZER_PAGAMENTO_MENSAGEM_IOS"), null);
			InAppPurchaseManager.instance.buyProduct(idProduct);
		}
	}

	public override void LoadStore() {
		// Reloads the store without registering ids or listeners again.
		InAppPurchaseManager.instance.loadStore();
	}
}
