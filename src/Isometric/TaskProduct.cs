/*
 * A crystal-priced product holding a serialized name and sprite whose name is returned as stored;
 * the constructor starts its price at 1.
 */
using System;
using UnityEngine;

namespace Isometric
{
    [Serializable]
    public class TaskProduct : Product<Currency.Cristal>
    {
        [SerializeField, HideInInspector]
        string m_ProductName;

        [SerializeField]
        private Sprite m_Sprite;

        public override string GetLocalizedProductName()
        {
            return m_ProductName;
        }

        public Sprite Sprite => m_Sprite;

        public TaskProduct() : base()
        {
            m_Price = 1;
        }
    }
}
