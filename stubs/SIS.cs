// Stand-in for SIS, an in-app store and its billing service. Funds and player data are kept for
// real in PlayerPrefs. Billing cannot be reached here: every purchase answers unpaid, and nothing
// is owned unless a test's own call sets it with SetPurchased.
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

namespace SIS
{
    public static class DBManager
    {
        static readonly HashSet<string> purchased = new HashSet<string>();

        public static int GetFunds(string currency) => PlayerPrefs.GetInt("Funds." + currency);
        public static void IncreaseFunds(string currency, int value) => PlayerPrefs.SetInt("Funds." + currency, GetFunds(currency) + value);
        public static JSONNode GetPlayerData(string key) => new JSONData(PlayerPrefs.GetString("Data." + key));
        public static void SetPlayerData(string key, JSONNode data) => PlayerPrefs.SetString("Data." + key, data.Value);
        public static bool isPurchased(string id) => purchased.Contains(id);

        /// <summary>For tests only: marks an item owned or not.</summary>
        public static void SetPurchased(string id, bool owned)
        {
            if (owned) purchased.Add(id);
            else purchased.Remove(id);
        }
    }

    public static class IAPManager
    {
        public static event Action<string> purchaseSucceededEvent;
        public static event Action<string> purchaseFailedEvent;

        /// <summary>No billing service here: the purchase fails and nothing is granted.</summary>
        public static void PurchaseProduct(string productId)
        {
            purchaseFailedEvent?.Invoke("Billing is not available: " + productId + " was not bought.");
        }
    }
}
