/*
 * Keeps one Currency instance per currency type, creates missing ones on first use, and spends
 * them to pay for products. Both GetCurrency overloads look up the shared Currencies dictionary by
 * runtime Type. When a type is absent, they add a fresh instance made through its parameterless
 * constructor, so later calls return the same object and its count persists. BuyProduct and the
 * count getters all go through these lookups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using Isometric;

namespace DataManagement
{
    [Serializable]
    public class CurrencyDataManager : DataManager<CurrencyDataManager>
    {
        /// <summary>
        /// Read-only in the inspector; entries are added only by the lookups below.
        /// </summary>
        [SerializeField,
         DictionaryDrawerSettings(KeyLabel = "Type", ValueLabel = "Currency Info", DisplayMode = DictionaryDisplayOptions.OneLine, IsReadOnly = true)]
        private Dictionary<Type, Currency> Currencies;

        public CurrencyDataManager() : base()
        {
            // Gold is seeded with an amount of 0, so it exists before any lookup.
            Currencies = new Dictionary<Type, Currency> { { typeof(Currency.Gold), new Currency.Gold(0) } };
        }

        /// <summary>
        /// Find and add by generic type
        /// </summary>
        public T GetCurrency<T>() where T : Currency
        {
            Type currency_type = typeof(T);

            if (Currencies.ContainsKey(currency_type) == false)
            {
                // Activator.CreateInstance needs a public parameterless constructor on the
                // currency type, otherwise it throws.
                Currencies.Add(currency_type, Activator.CreateInstance(currency_type) as Currency);
            }

            return (T)Currencies[currency_type];
        }

        /// <summary>
        /// Find and add by specified type
        /// </summary>
        public Currency GetCurrency(Type currency_type)
        {
            if (currency_type.IsSubclassOf(typeof(Currency)) == false)
            {
                // Only logs an error; the lookup and creation below still run with the given type.
                Debug.LogError(string.Format("Type {0} is not subclass of Currency", currency_type.Name));
            }

            if (Currencies.ContainsKey(currency_type) == false)
            {
                Currencies.Add(currency_type, Activator.CreateInstance(currency_type) as Currency);
            }

            return Currencies[currency_type];
        }

        public bool BuyProduct<T>(Product<T> product) where T : Currency
        {
            // Spend gets the price and the localized product name. The product is delivered only
            // when Spend reports success, and that same flag is returned.
            var result = GetCurrency<T>().Spend(product.Price, product.GetLocalizedProductName());
            if (result)
            {
                product.BuyProduct();
            }

            return result;
        }

        public int GetCurrencyCount(Type currency_type)
        {
            return GetCurrency(currency_type).Count;
        }

        public int GetCurrencyCount<T>() where T : Currency
        {
            var currency = GetCurrency<T>();
            if (currency == null)
                return -1;

            return currency.Count;
        }
    }
}
