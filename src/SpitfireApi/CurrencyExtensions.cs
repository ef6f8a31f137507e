/*
 * Lets a currency list be searched by Id instead of by the Currency object itself.
 */
using System.Collections.Generic;
using System.Linq;
using static SpitfireApi.SpitfireConfig;

namespace SpitfireApi
{
    public static class CurrencyExtensions
    {
        public static bool Contains(this List<Currency> currencies, CurrencyId currencyId)
        {
            // An empty list gives false.
            return currencies.Any(currency => currency.Id == currencyId);
        }
    }
}
