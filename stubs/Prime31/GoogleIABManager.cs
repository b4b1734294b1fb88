// Stand-in for the Prime31 Google Play billing plugin: GoogleIABManager, where the billing
// answers arrive as static events. GoogleIAB raises them.
using System;

namespace Prime31
{
	public class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		// Never raised here: billing is always supported.
#pragma warning disable CS0067
		public static event Action<string> billingNotSupportedEvent;
#pragma warning restore CS0067
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		/// <summary>
		/// Not in the plugin's class: sets all six events to null, so listeners added earlier in
		/// the process stop hearing any answers.
		/// </summary>
		internal static void RemoveListeners()
		{
			billingSupportedEvent = null;
			billingNotSupportedEvent = null;
			purchaseSucceededEvent = null;
			purchaseFailedEvent = null;
			consumePurchaseSucceededEvent = null;
			consumePurchaseFailedEvent = null;
		}

		internal static void RaiseBillingSupported()
		{
			if (billingSupportedEvent != null)
				billingSupportedEvent();
		}

		internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
		{
			if (purchaseSucceededEvent != null)
				purchaseSucceededEvent(purchase);
		}

		internal static void RaisePurchaseFailed(string error, int response)
		{
			if (purchaseFailedEvent != null)
				purchaseFailedEvent(error, response);
		}

		internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase)
		{
			if (consumePurchaseSucceededEvent != null)
				consumePurchaseSucceededEvent(purchase);
		}

		internal static void RaiseConsumePurchaseFailed(string error)
		{
			if (consumePurchaseFailedEvent != null)
				consumePurchaseFailedEvent(error);
		}
	}
}
