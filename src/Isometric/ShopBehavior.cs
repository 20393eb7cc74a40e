/*
 * A MonoBehaviour base holding a serialized product list, with a copied array, index lookup and a
 * check that nothing has been bought yet.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

namespace Isometric
{
    public abstract class ShopBehavior<TProduct, TCurrency> : MonoBehaviour where TProduct : Product<TCurrency> where TCurrency : Currency
    {
        [SerializeField] protected List<TProduct> m_Products = new List<TProduct>();

        public TProduct[] Products => m_Products.ToArray();

        public TProduct GetProduct(int i)
        {
            // Returns null past the end; a negative index is not caught here and the list indexer
            // throws.
            if (m_Products.Count <= i)
            {
                return null;
            }          

            return m_Products[i];
        }

        /// <summary>
        /// Also true for an empty list.
        /// </summary>
        public bool IsFirstPurchise => !m_Products.Any(p => p.ProductIsBought);
    }
}
