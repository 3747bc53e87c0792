// Stand-in for the Prime31 Google in-app billing SDK. It keeps what it is given; no purchase is
// ever reported paid, since no store answers here.
namespace Prime31
{
	public static class GoogleIAB
	{
		public static string PublicKey;

		public static System.Collections.Generic.List<string> PurchaseRequests = new System.Collections.Generic.List<string>();

		public static void init(string publicKey)
		{
			GoogleIAB.PublicKey = publicKey;
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			GoogleIAB.PurchaseRequests.Add(sku + " " + developerPayload);
		}
	}
}
