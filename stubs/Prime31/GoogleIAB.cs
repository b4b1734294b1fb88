// Stand-in for the Prime31 Google Play billing plugin: GoogleIAB, the billing calls. No store is
// reached. Billing is supported; a purchase is cancelled by the user (response -1005) unless a
// payment was queued with QueuePaidPurchase, in which case the product is bought and owned until
// it is consumed. Every answer is raised synchronously through GoogleIABManager's events.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Prime31
{
	public class GoogleIAB
	{
		// Google's response codes used here.
		private const int ResponseUserCancelled = -1005;
		private const int ResponseItemAlreadyOwned = 7;

		private static readonly Queue<(string orderId, string packageName)> paidPurchases = new Queue<(string orderId, string packageName)>();
		private static readonly Queue<string> consumeFailures = new Queue<string>();
		private static readonly Dictionary<string, GooglePurchase> owned = new Dictionary<string, GooglePurchase>();

		public static void init(string publicKey)
		{
			// The key is ignored here. The plugin uses it to verify purchase signatures, and the
			// digests made below would fail that check.
			GoogleIABManager.RaiseBillingSupported();
		}

		public static void purchaseProduct(string sku, string developerPayload = "")
		{
			if (owned.ContainsKey(sku))
			{
				GoogleIABManager.RaisePurchaseFailed("Unable to buy item (response: 7:Item Already Owned)", ResponseItemAlreadyOwned);
				return;
			}
			if (paidPurchases.Count == 0)
			{
				GoogleIABManager.RaisePurchaseFailed("User canceled.", ResponseUserCancelled);
				return;
			}

			var payment = paidPurchases.Dequeue();
			GooglePurchase purchase = MakePurchase(sku, payment.orderId, payment.packageName, developerPayload ?? "");
			owned[sku] = purchase;
			GoogleIABManager.RaisePurchaseSucceeded(purchase);
		}

		public static void consumeProduct(string sku)
		{
			GooglePurchase purchase;
			if (consumeFailures.Count > 0)
			{
				GoogleIABManager.RaiseConsumePurchaseFailed(consumeFailures.Dequeue());
			}
			else if (owned.TryGetValue(sku, out purchase))
			{
				owned.Remove(sku);
				GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase);
			}
			else
			{
				GoogleIABManager.RaiseConsumePurchaseFailed("Item not owned");
			}
		}

		// Stand-in only (tests): the next purchaseProduct is paid, with this order id.
		public static void QueuePaidPurchase(string orderId, string packageName = "")
		{
			paidPurchases.Enqueue((orderId, packageName ?? ""));
		}

		// Stand-in only (tests): the next consumeProduct fails with this error.
		public static void QueueConsumeFailure(string error)
		{
			consumeFailures.Enqueue(error);
		}

		// Stand-in only (tests): whether a bought product is still owned (not consumed).
		public static bool IsOwned(string sku)
		{
			return owned.ContainsKey(sku);
		}

		// Stand-in only (tests): forgets queued payments and failures, every owned product and the
		// listeners of the world before (a fresh start of the app has none).
		public static void Reset()
		{
			paidPurchases.Clear();
			consumeFailures.Clear();
			owned.Clear();
			GoogleIABManager.RemoveListeners();
		}

		private static GooglePurchase MakePurchase(string sku, string orderId, string packageName, string developerPayload)
		{
			GooglePurchase p = new GooglePurchase();
			p.packageName = packageName;
			p.orderId = orderId;
			p.productId = sku;
			p.developerPayload = developerPayload;
			p.purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			p.purchaseToken = "token." + orderId;

			// The purchase data in the form Google sends it.
			var json = new Dictionary<string, object>
			{
				{ "orderId", p.orderId },
				{ "packageName", p.packageName },
				{ "productId", p.productId },
				{ "purchaseTime", p.purchaseTime },
				{ "purchaseState", 0 },
				{ "developerPayload", p.developerPayload },
				{ "purchaseToken", p.purchaseToken },
			};
			p.originalJson = JsonSerializer.Serialize(json);

			// Google signs the purchase data with its private key; here the "signature" is a plain
			// SHA-256 digest of the data, in Base64.
			p.signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(p.originalJson)));
			return p;
		}
	}
}
