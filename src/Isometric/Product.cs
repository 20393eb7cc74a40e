/*
 * Base for a purchasable item priced in currency T that keeps a serialized price and bought flag.
 * BuyProduct sets the flag unless the product is repurchasable, then passes itself to the
 * OnBuyProduct delegate. SetProductState lets callers restore the flag directly.
 */
using Sirenix.OdinInspector;
using System;
using UnityEngine;

namespace Isometric
{
    [Serializable]
    public abstract class Product<T> where T : Currency
    {
        [SerializeField, BoxGroup("$ProductName")]
        protected int m_Price;

        [SerializeField, HideInInspector]
        private bool m_ProductIsBought;
        public abstract string GetLocalizedProductName();

        /// <summary>
        /// The "$ProductName" BoxGroup title reads this, so the inspector group is labelled with
        /// the subclass's localized name.
        /// </summary>
        protected string ProductName => GetLocalizedProductName();
        public int Price => m_Price;
        public bool ProductIsBought => m_ProductIsBought;

        public delegate void ProductPurchaseCallback(Product<T> p);

        /// <summary>
        /// Starts as an empty lambda so invoking it never meets null; assigning with = replaces
        /// this default instead of adding to it.
        /// </summary>
        public ProductPurchaseCallback OnBuyProduct = p => { };

        /// <summary>
        /// Repurchasable products never get the flag set here, so ProductIsBought stays as
        /// SetProductState left it; the callback fires in both cases.
        /// </summary>
        public virtual void BuyProduct()
        {
            if (!Repurchased)
            {
                m_ProductIsBought = true;
            }
            OnBuyProduct(this);
        }

        void SellProduct()
        {
            m_ProductIsBought = false;
        }

        /// <summary>
        /// Subclasses return true to allow repeated purchases that leave the bought flag untouched.
        /// </summary>
        public virtual bool Repurchased => false;

        public void SetProductState(bool productIsBought)
        {
            m_ProductIsBought = productIsBought;
        }

        public override string ToString()
        {
            return string.Format("[Product: ProductName={0}, ProductIsBought={1}, Price={2}, Repurchased={3}]", GetLocalizedProductName(), ProductIsBought, Price, Repurchased);
        }

    }

}
