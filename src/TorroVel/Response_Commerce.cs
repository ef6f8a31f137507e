/*
 * Models the store data: products with prices and an optional wallet amount; the cached commerce
 * details listing products, awards and offers; wallets; purchase, balance and exchange-rate
 * responses; and purchase history. CommerceDetails answers offer questions by scanning its offers,
 * and each offer matches products by name through productNames and uses -1 as the marker for no
 * end date or no supply limit. Offer end times are milliseconds since the Unix epoch, turned into
 * a DateTime by GetEndDate.
 */
using System.Collections.Generic;
using System.Linq;

namespace TorroVel
{
	public class CommerceProduct : Response
	{
		public CommerceProduct()
		{

		}

        public long productId {
            get;
            set;
        }

        public int applicationId {
            get;
            set;
        }

        public int type {
            get;
            set;
        }

        [Newtonsoft.Json.JsonConverter(typeof(CommercePriceSingleOrArrayConverter))]
		public List<CommercePrice> prices {
			get;
			set;
		}

        [Newtonsoft.Json.JsonConverter(typeof(CommercePriceSingleOrArrayConverter))]
		public List<CommercePrice> sellPrices {
			get;
			set;
		}

		public string name {
			get;
			set;
		}

		public string foreignId {
			get;
			set;
		}

		public CommercePrice walletAmount {
			get;
			set;
        }

        public string config {
            get;
            set;
        }

        /// <summary>
        /// Reads walletAmount.amount directly, so it needs walletAmount to be set, which HasAmount
        /// reports; JsonIgnore keeps both derived values out of JSON.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public long Amount
        {
            get { return walletAmount.amount; }
        }

        [Newtonsoft.Json.JsonIgnore]
        public bool HasAmount {
            get { return walletAmount != null; }
        }
	}

    public class CommercePrice
	{
		public CommercePrice()
		{

		}

		public int currency { get; set; }

		public long amount { get; set; }
	}

    public class CommerceDetails : CachedResponse
	{
		public CommerceDetails()
		{
		}

		[Newtonsoft.Json.JsonIgnore]
		public override object CacheIdentifier
		{
			get
			{
				return "commerceDetails";
			}
		}

		[Newtonsoft.Json.JsonConverter(typeof(CommerceProductSingleOrArrayConverter))]
		public List<CommerceProduct> products {
			get;
			set;
		}

		[Newtonsoft.Json.JsonConverter(typeof(CommerceAwardSingleOrArrayConverter))]
		public List<CommerceAward> awards {
			get;
			set;
		}

		[Newtonsoft.Json.JsonConverter(typeof(CommerceProductOfferSingleOrArrayConverter))]
		public List<CommerceProductOffer> offers {
			get;
			set;
		}

		/// <summary>
		/// False both when offers is null and when it is empty; three of the helpers below call it
		/// first.
		/// </summary>
		public bool HasOffers()
		{
			return offers != null && offers.Count > 0;
		}

		public bool HasTimeLimitedOffer()
		{
			return HasOffers() && offers.Any(offer => offer.HasEndDate());
		}

		/// <summary>
		/// Matches by exact name: true if product.name appears in any offer's productNames.
		/// </summary>
		public bool HasOfferForProduct(CommerceProduct product)
		{
			return HasOffers() && offers.Any(offer => offer.productNames.Contains(product.name));
		}

		/// <summary>
		/// Does not check HasOffers, so offers must be non-null; returns null when no offer names
		/// the product, and the first match when several do.
		/// </summary>
		public CommerceProductOffer GetOfferForProduct(CommerceProduct product)
		{
			return offers.FirstOrDefault(offer => offer.productNames.Contains(product.name));
		}

		/// <summary>
		/// Keeps the latest end time among offers that have one, and returns null if there are no
		/// offers or none has an end. Example: offerEnds of -1, 5000 and 3000; -1 is skipped, 5000
		/// sets end, and 3000 is earlier and leaves it.
		/// </summary>
		public System.DateTime? GetFurthestOfferEndDate()
		{
			System.DateTime? end = null;

			if (HasOffers())
			{
				foreach (var offer in offers)
				{
					if (offer.HasEndDate())
					{
						var newDate = offer.GetEndDate();
						// The !end.HasValue branch takes the first dated offer, because comparing
						// a date with a null end yields false.
						if((end.HasValue && newDate > end)
                           || !end.HasValue)
						    end = newDate;
					}
				}
			}

			return end;
		}
	}

	public class CommerceAward
	{
		public CommerceAward()
		{
		}

		public string awardId
		{
			get;
			set;
		}

		public CommercePrice awardPrice
		{
			get;
			set;
		}

		public string name
		{
			get;
			set;
		}
	}

	public class CommerceProductOffer
	{
		public CommerceProductOffer()
		{
		}

		public string campaignKey
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonConverter(typeof(StringSingleOrArrayConverter))]
		public List<string> productNames
		{
			get;
			set;
		}

		public int availableItems
		{
			get;
			set;
		}

		public long offerEnds
		{
			get;
			set;
		}

		public int limitedSupply
		{
			get;
			set;
		}

		public override string ToString()
		{
			return string.Format("[CommerceProductOffer: campaignKey={0}, productNames={1}, availableItems={2}, offerEnds={3}, limitedSupply={4}]",
								 campaignKey, productNames, availableItems, offerEnds, limitedSupply);
		}

		public bool HasAvailableItems()
		{
			return availableItems > 0;
		}

		/// <summary>
		/// -1 means unlimited supply; any other value, 0 included, counts as limited.
		/// </summary>
		public bool HasLimitedSupply()
		{
			return limitedSupply != -1;
		}

		/// <summary>
		/// -1 means no end; any other value, 0 included, is read as an end time in milliseconds
		/// since the epoch.
		/// </summary>
		public bool HasEndDate()
		{
			return offerEnds != -1;
		}

		/// <summary>
		/// Builds the end time as epoch plus offerEnds milliseconds, then adds the offset
		/// Utils.GetUtcOffset gives for that instant; offerEnds 60000 is one minute past the epoch
		/// before the offset.
		/// </summary>
		public System.DateTime GetEndDate()
		{
			var epoch = new System.DateTime(1970, 1, 1, 0, 0, 0);
			var endDateUtc = epoch.AddMilliseconds(offerEnds);
			var curUtcOffset = Utils.GetUtcOffset(endDateUtc);
			return endDateUtc.Add(curUtcOffset);
		}

		/// <summary>
		/// Unlike the CommerceDetails helper, guards against a null productNames and returns false.
		/// </summary>
		public bool HasOfferForProduct(CommerceProduct product)
		{
			return productNames != null && productNames.Contains(product.name);
		}

		/// <summary>
		/// Keeps the text before the first colon: "summer:2" gives "summer", and a key with no
		/// colon comes back whole; campaignKey must be non-null.
		/// </summary>
		public string GetCampaignKeyNoVersion()
		{
			return campaignKey.Split(':')[0];
		}
	}

	public class CommerceWallet : CachedResponse
	{
		public CommerceWallet()
		{
		}

		public long userId
		{
			get;
			set;
		}

		public int applicationId
		{
			get;
			set;
		}

		public int currency
		{
			get;
			set;
		}

		public long amount
		{
			get;
			set;
		}

		public long autoRefillTimestamp
		{
			get;
			set;
		}

		/// <summary>
		/// One key per currency: currency 3 gives "CommerceWallet_3".
		/// </summary>
		public override object CacheIdentifier
		{
			get { return "CommerceWallet_" + currency; }
		}

        public override string ToString()
        {
            return string.Format("[CommerceWallet: userId={0}, applicationId={1}, currency={2}, amount={3}, autoRefillTimestamp={4}, CacheIdentifier={5}]", userId, applicationId, currency, amount, autoRefillTimestamp, CacheIdentifier);
        }
    }

	public class CommerceWalletsResponse : CachedResponse
	{
		public CommerceWalletsResponse()
		{
		}

		public List<CommerceWallet> wallet { get; set; }

		[Newtonsoft.Json.JsonIgnore]
		public override object CacheIdentifier
		{
			get
			{
				return "CommerceWalletsResponse";
			}
		}
	}

	public class Purchase2Response : Response
	{
		public Purchase2Response()
		{
		}

		public User user { get; set; }

		[Newtonsoft.Json.JsonConverter(typeof(CommerceWalletSingleOrArrayConverter))]
		public List<CommerceWallet> wallets { get; set; }
	}

	public class GetMultipleBalancesResponse : Response
	{
		public GetMultipleBalancesResponse()
		{
		}

		[Newtonsoft.Json.JsonConverter(typeof(CommerceWalletSingleOrArrayConverter))]
		public List<CommerceWallet> wallet { get; set; }
	}

	public class ExchangeRate : Response
	{
		public ExchangeRate()
		{
		}

		public float rate { get; set; }
	}

	/// <summary>
	/// OptIn means only members marked JsonProperty are read or written, so the private fields take
	/// the data and the public getters stay out of JSON.
	/// </summary>
	[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
	public class PurchaseHistory : Response
	{
		[Newtonsoft.Json.JsonProperty("organicUser")]
		bool _organicUser;

		[Newtonsoft.Json.JsonProperty("historicUserPurchases")]
        [Newtonsoft.Json.JsonConverter(typeof(PurchaseDataSingleOrArrayConverter))]
		List<PurchaseData> _historicUserPurchases;

		public PurchaseHistory()
		{
		}

		public bool IsOrganicUser
		{
			get { return _organicUser; }
		}

		public bool HasHistoricPurchases
		{
			get { return HistoricPurchases != null && HistoricPurchases.Count > 0; }
		}

		public List<PurchaseData> HistoricPurchases
		{
			get { return _historicUserPurchases; }
		}
	}

	/// <summary>
	/// Same OptIn pattern as PurchaseHistory: JSON fills the two private fields, which expose no
	/// setters.
	/// </summary>
	[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
	public class PurchaseData
	{
		[Newtonsoft.Json.JsonProperty("productName")]
		string _productName;

		[Newtonsoft.Json.JsonProperty("noOfProductPurchases")]
		int _noOfProductPurchases;

		public PurchaseData()
		{
		}

		public string ProductName
		{
			get { return _productName; }
		}

		public int NumProductPurchases
		{
			get { return _noOfProductPurchases; }
		}
	}

	public class PurchaseDataSingleOrArrayConverter : SingleOrArrayConverter<PurchaseData>
	{
		public PurchaseDataSingleOrArrayConverter()
		{
		}
	}

}
