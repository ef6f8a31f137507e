/*
 * Wraps each commerce server call in a promise: it builds the request object, hands it to the
 * shared queue executor, and resolves with the reply or rejects with an Exception carrying only
 * the error's message. None of these methods touch persistence or raise events; storing results
 * and notifying listeners is left to the caller, such as CommerceMethods. Any error type or code
 * beyond the message text is lost in the rejection.
 */
using System;
using TorroVel;
using RSG;

namespace SpitfireApi
{
    public class CommerceRequests
    {
        private readonly Spitfire _spitfire;

        public CommerceRequests(Spitfire spitfire)
        {
            _spitfire = spitfire;
        }

        /// <summary>
        /// Resolves with the server's User for the verified purchase; the currency id arrives here
        /// as a string and the campaign key may be null.
        /// </summary>
        public IPromise<User> VerifyPurchase(CommerceProduct commerceProduct, string receipt, string receiptTransactionId, int price,
            string purchaseCurrency, int level, string currencyId, string campaignKey)
        {
            var userPromise = new Promise<User>();
            var request = new RequestPurchase
            {
                product = commerceProduct,
                receipt = receipt,
                purchaseCurrency = purchaseCurrency,
                purchasePrice = price,
                currency = currencyId,
                level = level,
                receiptTransactionId = receiptTransactionId,
                campaignKey = campaignKey
            };
            // The callback runs when the queued request completes, which is after this method has
            // already returned the pending promise.
            _spitfire.QueueExecutor.QueueRequest(request, (user, error) =>
            {
                if (error == null) userPromise.Resolve(user);
                else userPromise.Reject(new Exception(error.Message));
            });
            return userPromise;
        }

        /// <summary>
        /// Asks for the product catalogue and offers; the caller decides whether to persist the
        /// result.
        /// </summary>
        public IPromise<CommerceDetails> GetProducts()
        {
            var commerceDetailsPromise = new Promise<CommerceDetails>();

            _spitfire.QueueExecutor.QueueRequest(new RequestCommerceDetails(), (details, error) =>
            {
                if (error == null) commerceDetailsPromise.Resolve(details);
                else commerceDetailsPromise.Reject(new Exception(error.Message));
            });
            return commerceDetailsPromise;
        }

        /// <summary>
        /// The currency id is sent as text, for example 2 becomes "2", together with the amount the
        /// client currently holds locally.
        /// </summary>
        public IPromise<CommerceWallet> GetBalance(int currencyId, int localAmount)
        {
            var walletPromise = new Promise<CommerceWallet>();

            var request = new RequestGetBalance
            {
                currency = currencyId + "",
                localAmount = localAmount
            };
            _spitfire.QueueExecutor.QueueRequest(request, (wallet, error) =>
            {
                if (error == null) walletPromise.Resolve(wallet);
                else walletPromise.Reject(new Exception(error.Message));
            });
            return walletPromise;
        }

        public IPromise<ExchangeRate> GetExchangeRate(string purchaseCurrencyCode)
        {
            var exchangeRatePromise = new Promise<ExchangeRate>();

            var request = new RequestExchangeRate
            {
                purchaseCurrency = purchaseCurrencyCode
            };
            _spitfire.QueueExecutor.QueueRequest(request, (exchangeRate, error) =>
            {
                if (error == null) exchangeRatePromise.Resolve(exchangeRate);
                else exchangeRatePromise.Reject(new Exception(error.Message));
            });
            return exchangeRatePromise;
        }

        /// <summary>
        /// Asks the server to sync wallets from the account with the given user id, resolving with
        /// the resulting wallet.
        /// </summary>
        public IPromise<CommerceWallet> SyncWallets(long sourceUserId)
        {
            var walletPromise = new Promise<CommerceWallet>();

            var request = new SyncWalletsRequest
            {
                SyncSourceUserId = sourceUserId
            };
            _spitfire.QueueExecutor.QueueRequest(request, (wallet, err) =>
            {
                if (err == null) walletPromise.Resolve(wallet);
                else walletPromise.Reject(new Exception(err.Message));
            });

            return walletPromise;
        }

        /// <summary>
        /// Fetches the player's purchase history; the reply is returned as is and not stored.
        /// </summary>
        public IPromise<PurchaseHistory> GetPurchaseHistory()
        {
            var purchaseHistoryPromise = new Promise<PurchaseHistory>();

            var request = new RequestPurchaseHistory();
            _spitfire.QueueExecutor.QueueRequest(request, (history, err) =>
            {
                if (err == null) purchaseHistoryPromise.Resolve(history);
                else purchaseHistoryPromise.Reject(new Exception(err.Message));
            });

            return purchaseHistoryPromise;
        }
    }
}
