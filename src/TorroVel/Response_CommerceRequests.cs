/*
 * Declares the responses to product consumption and the converters the commerce types use. The two
 * consume responses extend WalletAndInventoryUpdateResponse, so each carries the new inventory and
 * balances besides its own list: awarded products with counts, or unsuccessful requests as
 * strings. Each converter is an empty subclass that closes SingleOrArrayConverter over one element
 * type, so a JsonConverter attribute can name it.
 */
using System.Collections.Generic;

namespace TorroVel
{
	public class ItemWithProduct
	{
		public ItemWithProduct()
		{
		}

		/// <summary>
		/// A product paired with a count of it.
		/// </summary>
		public CommerceProduct product { get; set; }

		public int count { get; set; }
	}

	public class CommerceConsumeBundleResponse : WalletAndInventoryUpdateResponse
	{
		public CommerceConsumeBundleResponse() {}

		[Newtonsoft.Json.JsonConverter(typeof(ItemWithProductSingleOrArrayConverter))]
		public List<ItemWithProduct> awardedProducts { get; set;}
	}

	public class CommerceConsumeProductBatchResponse : WalletAndInventoryUpdateResponse
	{
		public CommerceConsumeProductBatchResponse() {}

		[Newtonsoft.Json.JsonConverter(typeof(StringWithProductSingleOrArrayConverter))]
		public List<string> unsuccessfulCommerceRequests { get; set;}
    }

	/// <summary>
	/// Base for both consume responses; they inherit its two lists.
	/// </summary>
	public class WalletAndInventoryUpdateResponse : Response
	{
		public WalletAndInventoryUpdateResponse() {}

		[Newtonsoft.Json.JsonConverter(typeof(ItemSingleOrArrayConverter))]
		public List<Item> newInventory { get; set;}

        [Newtonsoft.Json.JsonConverter(typeof(CommerceWalletSingleOrArrayConverter))]
		public List<CommerceWallet> newBalances { get; set;}
	}

	/// <summary>
	/// Closed over string, not a product type, and used for unsuccessfulCommerceRequests.
	/// </summary>
	public class StringWithProductSingleOrArrayConverter : SingleOrArrayConverter<string>
	{
		public StringWithProductSingleOrArrayConverter() { }
	}

	public class ItemWithProductSingleOrArrayConverter : SingleOrArrayConverter<ItemWithProduct>
	{
		public ItemWithProductSingleOrArrayConverter() { }
	}

	public class ItemSingleOrArrayConverter : SingleOrArrayConverter<Item>
	{
		public ItemSingleOrArrayConverter() { }
	}

    public class CommerceWalletSingleOrArrayConverter : SingleOrArrayConverter<CommerceWallet>
    {
        public CommerceWalletSingleOrArrayConverter() { }
    }

    public class CommercePriceSingleOrArrayConverter : SingleOrArrayConverter<CommercePrice>
    {
        public CommercePriceSingleOrArrayConverter() { }
    }

    public class CommerceProductSingleOrArrayConverter : SingleOrArrayConverter<CommerceProduct>
    {
        public CommerceProductSingleOrArrayConverter() { }
    }

    public class CommerceAwardSingleOrArrayConverter : SingleOrArrayConverter<CommerceAward>
    {
        public CommerceAwardSingleOrArrayConverter() { }
    }

    public class CommerceProductOfferSingleOrArrayConverter : SingleOrArrayConverter<CommerceProductOffer>
    {
        public CommerceProductOfferSingleOrArrayConverter() { }
    }
}
