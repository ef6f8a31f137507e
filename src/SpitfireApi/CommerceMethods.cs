/*
 * Keeps a per-currency wallet and the product catalogue in the client's persistence store, and
 * refreshes both from the server through CommerceRequests. At construction, any configured
 * currency with no stored wallet gets one seeded with its default amount. After login,
 * InitializeOnLogin fetches products and all balances. Each balance reply overwrites the stored
 * wallet and raises OnWalletUpdated; fetched products are stored before OnProductsReceived fires.
 * Offer queries read the stored catalogue again on every call, so they reflect the latest
 * successful GetProducts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using TorroVel;
using RSG;
using UnityEngine;

namespace SpitfireApi
{
    public class CommerceMethods
    {
        private const string Tag = "Commerce";
        private const string PersistenceCommerceDetails = "commerce_details";
        private const string PersistenceCommerceWallet = "commerce_wallet";
        /// <summary>
        /// Sent in each purchase verification request as the string "3", in the currency argument
        /// of CommerceRequests.VerifyPurchase.
        /// </summary>
        private const int PurchaseCurrencyId = 3;

        private readonly Spitfire _spitfire;
        private readonly CommerceRequests _commerceRequests;

        public event Action<CommerceDetails> OnProductsReceived;
        public event Action<SpitfireConfig.CurrencyId, CommerceWallet> OnWalletUpdated;

        /// <summary>
        /// Configured currencies; GetBalances issues one balance request per entry, in list order.
        /// </summary>
        private readonly List<SpitfireConfig.Currency> _currencies;

        public CommerceMethods(Spitfire spitfire, CommerceRequests commerceRequests, List<SpitfireConfig.Currency> currencies)
        {
            _spitfire = spitfire;
            _commerceRequests = commerceRequests;
            _currencies = currencies;

            // Create new wallets for configured currencies that have no wallet yet
            foreach (var configCurrency in currencies) {
                var wallet = GetWallet(configCurrency.Id);
                if (wallet != null) continue;

                // Persisted through SetWallet, which also raises OnWalletUpdated, but no handler
                // can be attached yet while the constructor runs, so these seeding events reach no
                // one.
                wallet = new CommerceWallet { amount = configCurrency.DefaultAmount };
                SetWallet(configCurrency.Id, wallet);
            }
        }

        public CommerceWallet GetWallet(SpitfireConfig.CurrencyId currencyId)
        {
            var walletKey = GetWalletKey(currencyId);
            // Null means no wallet is stored for this currency; the constructor relies on that to
            // decide what to seed.
            return _spitfire.Persistence.Get<CommerceWallet>(walletKey, null);
        }

        public void SetWallet(SpitfireConfig.CurrencyId currencyId, CommerceWallet wallet)
        {
            Utils.Log(Tag, "Setting wallet " + (int) currencyId + " with amount " + wallet.amount);

            var walletKey = GetWalletKey(currencyId);
            _spitfire.Persistence.Put(walletKey, wallet);

            // The event fires only after the wallet is stored, so handlers that call GetWallet see
            // the new amount.
            TriggerOnWalletUpdated(currencyId, wallet);
        }

        private string GetWalletKey(SpitfireConfig.CurrencyId currencyId)
        {
            // For example a currency id of 2 gives the key "commerce_wallet_2"; the enum's integer
            // value, not its name, keeps the key stable.
            return string.Format("{0}_{1}", PersistenceCommerceWallet, (int)currencyId);
        }

        public void InitializeOnLogin(SessionUser user, LoginType loginType)
        {
            GetProducts();
            GetBalances();
        }

        public IPromise<CommerceDetails> GetProducts()
        {
            // The details are written to persistence first and only then passed to
            // OnProductsReceived, so Products and the offer queries are current inside the
            // handler.
            return _commerceRequests.GetProducts().Then(commerceDetails => CommerceDetails = commerceDetails).Then(commerceDetails => { TriggerOnProductsReceived(commerceDetails); });
        }

        public IPromise<CommerceProduct> VerifyPurchase(CommerceProduct product, string receipt, string receiptTransactionId, int price, string purchaseCurrency, int level, SpitfireConfig.CurrencyId currencyId)
        {
            // Null when the product has no offer, in which case the request carries no campaign
            // key.
            var campaignKey = TryGetCampaignKey(product);
            // After the server accepts the purchase, every balance is refreshed so the stored
            // wallets match the server, and the promise finally resolves with the product passed
            // in rather than any server data.
            return _commerceRequests.VerifyPurchase(product, receipt, receiptTransactionId, price, purchaseCurrency, level, PurchaseCurrencyId.ToString(), campaignKey).Then(wallet => GetBalances()).Then(wallet => product);
        }

        public IPromise<CommerceWallet> GetBalance(SpitfireConfig.CurrencyId currencyId)
        {
            // The locally stored amount, cast to int, is sent along so the server can compare it
            // with its own balance.
            return _currencies.Contains(currencyId)
                ? GetBalance(currencyId, (int) GetWallet(currencyId).amount)
                : Promise<CommerceWallet>.Rejected(new Exception("[Commerce] No wallet for currencyId " + (int) currencyId));
        }

        private IPromise<CommerceWallet> GetBalance(SpitfireConfig.CurrencyId currencyId, int amount)
        {
            // The server's wallet replaces the local one, which also raises OnWalletUpdated.
            return _commerceRequests.GetBalance((int) currencyId, amount).Then(wallet => { SetWallet(currencyId, wallet); });
        }

        public IPromise<IEnumerable<CommerceWallet>> GetBalances()
        {
            var promises = _currencies.Select(configCurrency => GetBalance(configCurrency.Id));
            // Resolves once every currency's balance has come back, and fails if any one of them
            // fails.
            return Promise<CommerceWallet>.All(promises);
        }

        public IPromise<ExchangeRate> GetExchangeRate(string purchaseCurrencyCode)
        {
            return _commerceRequests.GetExchangeRate(purchaseCurrencyCode);
        }

        public IPromise<CommerceWallet> SyncWallets(long sourceUserId)
        {
            return _commerceRequests.SyncWallets(sourceUserId);
        }

        private CommerceDetails CommerceDetails
        {
            get
            {
                // A new empty CommerceDetails is passed as the fallback when nothing has been
                // stored yet.
                return _spitfire.Persistence.Get(PersistenceCommerceDetails, new CommerceDetails());
            }
            set
            {
                _spitfire.Persistence.Put(PersistenceCommerceDetails, value);
            }
        }

        /// <summary>
        /// Read from persistence on each access, so it holds the products of the last successful
        /// GetProducts.
        /// </summary>
        public List<CommerceProduct> Products { get { return CommerceDetails.products; } }

        private void TriggerOnProductsReceived(CommerceDetails commerceDetails)
        {
            if (OnProductsReceived != null) OnProductsReceived(commerceDetails);
        }
        private void TriggerOnWalletUpdated(SpitfireConfig.CurrencyId currencyId, CommerceWallet wallet)
        {
            if (OnWalletUpdated != null) OnWalletUpdated(currencyId, wallet);
        }

        public bool HasActiveOffer()
        {
            return CommerceDetails.HasOffers();
        }

        public bool HasTimeLimitedOffer()
        {
            return CommerceDetails.HasTimeLimitedOffer();
        }

        public DateTime? GetFurthestOfferEndDate()
        {
            return CommerceDetails.GetFurthestOfferEndDate();
        }

        public bool HasOfferCampaignForProduct(CommerceProduct product)
        {
            var commerceDetails = CommerceDetails;
            var hasOfferForProduct = commerceDetails.HasOfferForProduct(product);
            // The logged date comes from the first offer in the list, which need not be this
            // product's offer.
            if (hasOfferForProduct) Debug.Log("Offer end date " + commerceDetails.offers.First().offerEnds);

            return hasOfferForProduct;
        }

        /// <summary>
        /// Returns null when the product has no offer or no offer record is found; the stored
        /// details are read once in HasOfferCampaignForProduct and again here.
        /// </summary>
        private string TryGetCampaignKey(CommerceProduct product)
        {
            if (HasOfferCampaignForProduct(product)) {
                var offer = CommerceDetails.GetOfferForProduct(product);
                if (offer != null) return offer.campaignKey;
            }
            return null;
        }
    }
}
