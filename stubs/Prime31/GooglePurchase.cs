// Stand-in for the Prime31 Google Play billing plugin: GooglePurchase, one bought product.
namespace Prime31
{
	public class GooglePurchase
	{
		public string packageName;
		public string orderId;
		public string productId;
		public string developerPayload;
		public long purchaseTime;         // milliseconds since 1970-01-01 UTC, as Google gives it
		public string purchaseToken;
		public string signature;
		public string originalJson;

		public override string ToString()
		{
			return string.Format("<GooglePurchase> packageName: {0}, orderId: {1}, productId: {2}, developerPayload: {3}, purchaseTime: {4}, purchaseToken: {5}, signature: {6}, json: {7}",
				packageName, orderId, productId, developerPayload, purchaseTime, purchaseToken, signature, originalJson);
		}
	}
}
