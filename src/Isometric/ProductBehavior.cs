/*
 * A MonoBehaviour base that owns one serialized product. The first time Product is read, it wires
 * the product's purchase callback to the abstract OnProductBuy, so subclasses react to purchases.
 */
using System;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Isometric
{
    public abstract class ProductBehavior<TProduct, TCurrency> : MonoBehaviour where TProduct : Product<TCurrency> where TCurrency : Currency
    {
        [SerializeField, HideLabel]
        protected TProduct m_Product;

        public abstract void OnProductBuy(Product<TCurrency> product);
        public TProduct Product
        {
            get
            {
                // Scans the delegate's targets for this behaviour. If none matches, the assignment
                // replaces the whole delegate, dropping the default no-op and any other handler.
                if (!m_Product.OnBuyProduct.GetInvocationList().ToList().Exists(sub => this.Equals(sub.Target)))
                {
                    m_Product.OnBuyProduct = OnProductBuy;
                }

                return m_Product;
            }
        }
    }
}
