// Stand-in for the iOS native plugin: StoreKit purchases (prices from stubs/store.json; every
// purchase answers unpaid), native alerts (printed) and iCloud key-value storage (a local
// file, GK_ICLOUD, default $HOME/.goalkeeper/icloud.txt). Events are dispatched at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class ProductTemplate {
	public string id;
	public string localizedPrice;
}

public class IOSStoreKitResponce {
	public string productIdentifier;
	public string error;
}

public class InAppPurchaseManager : Singletone<InAppPurchaseManager> {

	public List<ProductTemplate> products = new List<ProductTemplate>();

	readonly List<string> ids = new List<string>();

	public void addProductId(string id) {
		if (!ids.Contains(id))
			ids.Add(id);
	}

	public void loadStore() {
		JObject prices = (JObject)StubData.Read("store.json")["products"];
		products = ids.Where(id => prices[id] != null).Select(id => new ProductTemplate { id = id, localizedPrice = (string)prices[id] }).ToList();
		Engine.Print("[store-ios] " + products.Count + " products loaded");
		dispatch("store_kit_initialized");
	}

	public void buyProduct(string id) {
		Engine.Print("[store-ios] purchase " + id + ": not paid");
		dispatch("transaction_failed", new IOSStoreKitResponce { productIdentifier = id, error = "Payment not completed." });
	}
}

public static class IOSNative {

	public static void dismissCurrentAlert() {
		Engine.Print("[dialog] alert dismissed");
	}

	public static void showMessage(string title, string message, string ok = null) {
		Engine.Print("[dialog] " + title + ": " + message + " [" + (ok ?? "OK") + "]");
	}
}

public class iCloudData {
	public string key;
	public string stringValue;

	public bool IsEmpty {
		get { return string.IsNullOrEmpty(stringValue); }
	}
}

public class iCloudManager : Singletone<iCloudManager> {

	readonly Dictionary<string, string> values = new Dictionary<string, string>();

	static string FilePath {
		get {
			string path = Environment.GetEnvironmentVariable("GK_ICLOUD");
			return string.IsNullOrEmpty(path) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".goalkeeper", "icloud.txt") : path;
		}
	}

	void Awake() {
		// One "key<TAB>value" a line.
		if (File.Exists(FilePath))
			foreach (string line in File.ReadAllLines(FilePath))
				if (line.Contains('\t'))
					values[line.Substring(0, line.IndexOf('\t'))] = line.Substring(line.IndexOf('\t') + 1);
	}

	bool initPending;

	// iCloud answers on a later frame, after the caller has added its listeners.
	public void init() {
		initPending = true;
	}

	void Update() {
		if (initPending) {
			initPending = false;
			dispatch("store_kit_initialized");
		}
	}

	public void requestDataForKey(string key) {
		string value;
		values.TryGetValue(key, out value);
		dispatch("cloud_data_receive", new iCloudData { key = key, stringValue = value });
	}

	public void setString(string key, string value) {
		values[key] = value;
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
		File.WriteAllLines(FilePath, values.Select(v => v.Key + "\t" + v.Value));
		Engine.Print("[icloud] " + key + " = " + value);
		dispatch("cloud_data_changed");
	}
}
