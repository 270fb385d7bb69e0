// Stand-in for the Android native plugin's Google Play billing: products and prices come from
// stubs/store.json; every purchase answers unpaid (failed, response -1008) unless a test sets
// paidForTests. Results are queued and dispatched from the manager's Update on a later frame.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class BillingResult {
	public bool isSuccess;
	public int response;
	public string message;
	public GooglePurchaseTemplate purchase;
}

public class GoogleProductTemplate {
	public string SKU;
	public string price;
}

public class GooglePurchaseTemplate {
	public string SKU;
}

public class AndroidInventory {
	public List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
	public List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();

	public bool IsProductPurchased(string sku) {
		return purchases.Exists(p => p.SKU == sku);
	}

	public GoogleProductTemplate GetProductDetails(string sku) {
		return products.Find(p => p.SKU == sku);
	}
}

public class AndroidInAppPurchaseManager : Singletone<AndroidInAppPurchaseManager> {

	/// <summary>Only tests set this: purchases then succeed.</summary>
	public static bool paidForTests;

	public AndroidInventory inventory = new AndroidInventory();

	readonly List<string> skus = new List<string>();
	readonly List<KeyValuePair<float, CEvent>> queued = new List<KeyValuePair<float, CEvent>>();

	public void addProduct(string sku) {
		if (!skus.Contains(sku))
			skus.Add(sku);
	}

	/// <summary>
	/// The key is ignored, so no purchase signature is checked; Google Play billing uses this key
	/// to verify signed purchases.
	/// </summary>
	public void loadStore(string base64EncodedPublicKey) {
		Engine.Print("[billing] connecting to Google Play billing");
		Answer("on_billing_setup_finished", true, 0, "Setup successful.", null);
	}

	/// <summary>
	/// Only prices are read: owned purchases are not reloaded, as a Google Play inventory query
	/// would do, so inventory.purchases holds only what was paid in this run.
	/// </summary>
	public void retrieveProducDetails() {
		JObject prices = (JObject)StubData.Read("store.json")["products"];
		inventory.products.Clear();
		foreach (string sku in skus)
			if (prices[sku] != null)
				inventory.products.Add(new GoogleProductTemplate { SKU = sku, price = (string)prices[sku] });
		Engine.Print("[billing] " + inventory.products.Count + " products loaded");
		Answer("on_retrieve_produc_finished", true, 0, "Inventory refresh successful.", null);
	}

	public void purchase(string sku) {
		GoogleProductTemplate product = inventory.GetProductDetails(sku);
		string price = product == null ? "no price" : product.price;
		GooglePurchaseTemplate bought = new GooglePurchaseTemplate { SKU = sku };
		if (paidForTests) {
			// The SKU is added even if it is already owned, whereas Google Play refuses a second
			// purchase of an owned item that has not been consumed.
			inventory.purchases.Add(bought);
			Engine.Print("[billing] purchase " + sku + " (" + price + "): paid");
			Answer("on_product_purchased", true, 0, "Success", bought);
		} else {
			Engine.Print("[billing] purchase " + sku + " (" + price + "): not paid");
			Answer("on_product_purchased", false, -1008, "Payment not completed.", bought);
		}
	}

	public void consume(string sku) {
		GooglePurchaseTemplate owned = inventory.purchases.Find(p => p.SKU == sku);
		if (owned == null) {
			Answer("on_product_consumed", false, 8, "Item not owned: " + sku, new GooglePurchaseTemplate { SKU = sku });
			return;
		}
		inventory.purchases.Remove(owned);
		Engine.Print("[billing] consumed " + sku);
		Answer("on_product_consumed", true, 0, "Successful consume of sku " + sku, owned);
	}

	void Answer(string eventName, bool success, int response, string message, GooglePurchaseTemplate purchase) {
		BillingResult result = new BillingResult { isSuccess = success, response = response, message = message, purchase = purchase };
		queued.Add(new KeyValuePair<float, CEvent>(Time.realtimeSinceStartup, new CEvent { name = eventName, data = result }));
	}

	void Update() {
		// Only what was queued on an earlier frame; answers queued now wait for the next one.
		List<KeyValuePair<float, CEvent>> due = queued.FindAll(q => q.Key < Time.realtimeSinceStartup);
		queued.RemoveAll(due.Contains);
		foreach (KeyValuePair<float, CEvent> q in due)
			dispatch(q.Value.name, q.Value.data);
	}
}
