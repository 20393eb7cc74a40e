/*
 * Defines in-game currencies as nested subclasses that each hold a count, plus reflection helpers
 * that find those subclasses by name. Earn and Spend go through the Count setter, which raises
 * OnCurrencyCountChange. Spend refuses and raises OnInvalidTrade when CanSpend fails. SetCount and
 * the subclass constructors write the field directly, so they raise no event. The currency name is
 * read from the runtime type on first use and kept in a serialized field.
 */
using System;
using System.Reflection;
using UnityEngine;
using System.Linq;
using Sirenix.OdinInspector;
/// <summary>
/// You cannot use virtual methods in inheritors
/// </summary>
[Serializable]
public abstract class Currency
{
    #region Helpers
    public static Type GetCurrencyType(string type)
    {
        // Scans every type in this assembly for a Currency subclass whose short name equals type
        // exactly. Returns null when none matches.
        return Assembly.GetAssembly(typeof(Currency)).GetTypes().Where(t => t.IsSubclassOf(typeof(Currency))).ToList().Find(t => t.Name == type);
    }

    public static string[] CurrenciesNames
    {
        get
        {
            // Runs a fresh reflection scan of the assembly on every read.
            return Assembly.GetAssembly(typeof(Currency)).GetTypes().Where(t => t.IsSubclassOf(typeof(Currency))).Select(s => s.Name).ToArray();
        }
    }

    public static Type[] CurrenciesTypes
    {
        get
        {
            return Assembly.GetAssembly(typeof(Currency)).GetTypes().Where(t => t.IsSubclassOf(typeof(Currency))).ToArray();
        }
    }

    #endregion
    #region Properties

    [SerializeField][HideInInspector]
    private int m_Count;
    [SerializeField][HideInInspector]
    private string m_CurrencyName;


    public string CurrencyName
    {
        get
        {
            // Filled from the runtime type name, for example Gold, whenever the stored value is
            // empty.
            if (string.IsNullOrEmpty(m_CurrencyName))
            {
                m_CurrencyName = GetType().Name;
            }
            return m_CurrencyName;
        }
    }
    
    [ShowInInspector, LabelText("$CurrencyName")]
    public virtual int Count
    {
        get
        { return m_Count; }

        protected set
        {
            // Assigning the current value raises nothing.
            if (value == m_Count) return;
            // Listeners get the old value and the new value floored at zero, and they get them
            // before the field changes.
            OnCurrencyCountChange?.Invoke(m_Count, Mathf.Max(0, value));

            m_Count = value;
        }
    }
    #endregion
    #region Methods

    public virtual void SetCount(int count)
    {
        m_Count = Mathf.Max(0, count);
    }
    public virtual void Earn(int earnings)
    {
        earnings = Mathf.Max(0, earnings);
        Count += earnings;
    }

    /// <summary>
    /// A negative amount counts as zero, so Spend(-5) succeeds and the count stays the same.
    /// </summary>
    public virtual bool Spend(int spendings, string message = null)
    {
        spendings = Mathf.Max(0, spendings);
        if (!CanSpend(spendings))
        {
            // Listeners get the clamped amount and the caller's message. The count does not
            // change.
            OnInvalidTrade?.Invoke(spendings, message);
            return false;
        }
        Count -= spendings;
        return true;
    }

    /// <summary>
    /// True when at least one unit is held.
    /// </summary>
    public bool CanSpend()
    {
        return CanSpend(1);
    }
    public bool CanSpend(int spendings)
    {
        spendings = Mathf.Max(0, spendings);
        // Example: with Count 3, CanSpend(5) is false and CanSpend(3) is true.
        if (Count < spendings) return false;
        return true;
    }

    public override string ToString()
    {
        return $"[Currency {GetType().Name}: Count={Count}]";
    }
    #endregion
    #region Inheriters
    [Serializable]
    public class Gold : Currency
    {
        public Gold() { }
        public Gold(int count)
        {
            m_Count = count;
        }
    }
    [Serializable]
    public class Cristal : Currency
    {
        public Cristal() { }
        public Cristal(int count)
        {
            m_Count = count;
        }
    }
    [Serializable]
    public class Pizza : Currency
    {
        public Pizza() { }
        public Pizza(int count)
        {
            m_Count = count;
        }
    }
    #endregion
    #region Actions
    /// <summary>
    /// Both events start as empty handlers, so invoking them works without subscribers. They are
    /// not serialized, so subscriptions are not saved with the data.
    /// </summary>
    [NonSerialized]
    public CountChangeCallback OnCurrencyCountChange = (int old_count, int new_count) => { };
    [NonSerialized]
    public InvalidTradeCallback OnInvalidTrade = (int try_spend, string message) => { };

    public delegate void CountChangeCallback(int old_count, int new_count);
    public delegate void InvalidTradeCallback(int try_spend, string message);
    #endregion

}
