/*
 * Declares the commerce requests. Each one pairs a server uri from its API attribute with the type
 * argument given to Request. None of them sets persisted or requiresLogin, so by that attribute's
 * defaults each one waits for login and none is kept until sent.
 */
namespace TorroVel
{
	/// <summary>
	/// The result type given to Request here is User rather than a commerce type.
	/// </summary>
	[API("commerce/purchase", description = "Verifies a store purchase by its receipt and credits the wallet")]
	public class RequestPurchase : Request<User>
	{
		public RequestPurchase () {}

		public CommerceProduct product { get; set; }

		public string receipt { get; set; }

		public string receiptTransactionId { get; set; }

		public string purchaseCurrency { get; set; }

		public int purchasePrice { get; set; }

		public string currency { get; set; }

		public int level { get; set; }

		public string campaignKey { get; set; }
	}

	[API("commerce/details", description = "Reads the products, awards and offers")]
	public class RequestCommerceDetails : Request<CommerceDetails>
	{
		public RequestCommerceDetails () {}
	}

	[API("commerce/getBalance", description = "Reads the wallet of a currency")]
	public class RequestGetBalance : Request<CommerceWallet>
	{
		public RequestGetBalance () {}

		public string currency { get; set; }

		public int localAmount { get; set; }
	}

	[API("commerce/exchangeRate", description = "Reads the exchange rate of a purchase currency")]
	public class RequestExchangeRate : Request<ExchangeRate>
	{
		public RequestExchangeRate () {}

		public string purchaseCurrency { get; set; }
	}

	[API("commerce/syncWallets", description = "Moves the wallets of another user of this device to this user")]
	public class SyncWalletsRequest : Request<CommerceWallet>
	{
		public SyncWalletsRequest () {}

		/// <summary>
		/// The id of the other user whose wallets are moved to this user, as the attribute's
		/// description states.
		/// </summary>
		public long SyncSourceUserId { get; set; }
	}

	[API("commerce/purchaseHistory", description = "Reads the purchases of the user")]
	public class RequestPurchaseHistory : Request<PurchaseHistory>
	{
		public RequestPurchaseHistory () {}
	}
}
