/*
 * A gold-priced product holding a serialized name and sprite; its name is returned as stored, and
 * because it is repurchasable, buying it never sets the bought flag.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;

namespace Isometric
{
    [Serializable]
    public class BusterProduct : Product<Currency.Gold>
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

        public override bool Repurchased => true;
    }
}
