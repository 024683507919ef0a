// Stands in for the store plug-in. It answers unpaid: a buy always fails, a restore restores only
// what was bought, and no product has a price. Only a test's own call to TestMarkPurchased or
// TestSetPrice buys a product or gives it a price.
using System;
using System.Collections.Generic;

namespace Reign {
	public static class InAppPurchaseManager {
		/// <summary>
		/// Before Init, a store with no products; each Init starts a new store with nothing bought.
		/// </summary>
		public static InAppPurchaseAPI MainInAppAPI { get; private set; } = new InAppPurchaseAPI(new string[0]);

		public static void Init(string[] _appIDs, Action<bool> _createdCallback) {
			MainInAppAPI = new InAppPurchaseAPI(_appIDs);
			_createdCallback(true);
		}
	}

	public class InAppPurchaseAPI {
		readonly string[] appIDs;
		readonly HashSet<string> purchased = new HashSet<string>();
		readonly Dictionary<string, string> prices = new Dictionary<string, string>();

		public InAppPurchaseAPI(string[] _appIDs) {
			appIDs = _appIDs;
		}

		public int GetAppIndexForAppID(string _appID) {
			return Array.IndexOf(appIDs, _appID);
		}

		public bool IsPurchased(string _appID) {
			return purchased.Contains(_appID);
		}

		public void GetProductInfo(Action<InAppPurchaseInfo[], bool> _callback) {
			List<InAppPurchaseInfo> infos = new List<InAppPurchaseInfo>();
			foreach (string id in appIDs) {
				if (prices.ContainsKey(id)) {
					infos.Add(new InAppPurchaseInfo { ID = id, FormattedPrice = prices[id] });
				}
			}
			_callback(infos.ToArray(), true);
		}

		/// <summary>
		/// Calls back once for each product, succeeded only for the bought ones.
		/// </summary>
		public void Restore(Action<string, bool> _callback) {
			foreach (string id in appIDs) {
				_callback(id, purchased.Contains(id));
			}
		}

		public void Buy(string _appID, Action<string, string, bool> _callback) {
			_callback(_appID, null, false);
		}

		/// <summary>
		/// Test only: marks a product bought.
		/// </summary>
		public void TestMarkPurchased(string _appID) {
			purchased.Add(_appID);
		}

		/// <summary>
		/// Test only: gives a product a price.
		/// </summary>
		public void TestSetPrice(string _appID, string _price) {
			prices[_appID] = _price;
		}
	}
}
