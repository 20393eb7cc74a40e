/*
 * Lets Unity save a Dictionary by copying its pairs into parallel key and value arrays before
 * serialization and rebuilding the dictionary from those arrays afterwards. Subclasses decide how
 * a value sits in the value array: directly, or wrapped in a Storage object for types Unity cannot
 * serialize as array elements.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;


public abstract class SerializableDictionaryBase<TKey, TValue, TValueStorage> :
	Dictionary<TKey, TValue>, ISerializationCallbackReceiver
{
	[SerializeField]
	TKey[] m_keys;

	[SerializeField]
	TValueStorage[] m_values;

	#region Implementation of ISerializationCallbackReceiver

	protected abstract void SetValue(TValueStorage[] storage, int i, TValue value);

	public SerializableDictionaryBase() { }

	public SerializableDictionaryBase(IDictionary<TKey, TValue> dict) : base(dict.Count)
	{
		foreach (var kvp in dict)
		{
			this[kvp.Key] = kvp.Value;
		}
	}

	/// <summary>
	/// Lets .NET runtime serialization rebuild the base Dictionary.
	/// </summary>
	protected SerializableDictionaryBase(SerializationInfo info, StreamingContext context) : base(info, context) { }

	public void CopyFrom(IDictionary<TKey, TValue> dict)
	{
		Clear();
		foreach (var kvp in dict)
		{
			this[kvp.Key] = kvp.Value;
		}
	}

	protected abstract TValue GetValue(TValueStorage[] storage, int i);

	public void OnAfterDeserialize()
	{
		// Arrays of unequal length are ignored and the current contents are kept. For duplicate
		// keys the last value wins, because the indexer overwrites. Both arrays are released after
		// loading.
		if (m_keys != null && m_values != null && m_keys.Length == m_values.Length)
		{
			Clear();
			int n = m_keys.Length;
			for (int i = 0; i < n; ++i)
			{
				this[m_keys[i]] = GetValue(m_values, i);
			}

			m_keys = null;
			m_values = null;
		}
	}

	/// <summary>
	/// The arrays are rebuilt from scratch on every save, so their order follows the dictionary's
	/// enumeration order.
	/// </summary>
	public void OnBeforeSerialize()
	{
		int n = Count;
		m_keys = new TKey[n];
		m_values = new TValueStorage[n];

		int i = 0;
		foreach (var kvp in this)
		{
			m_keys[i] = kvp.Key;
			SetValue(m_values, i, kvp.Value);
			++i;
		}
	}

	#endregion
}


public class SerializableDictionary<TKey, TValue> :
	SerializableDictionaryBase<TKey, TValue, TValue>
{

	public SerializableDictionary() { }

	public SerializableDictionary(IDictionary<TKey, TValue> dict) : base(dict) { }

	#region ISerializationCallbackReceiver

	protected SerializableDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }

	protected override TValue GetValue(TValue[] storage, int i)
	{
		return storage[i];
	}

	protected override void SetValue(TValue[] storage, int i, TValue value)
	{
		storage[i] = value;
	}
	#endregion
}

public class SerializableDictionary<TKey, TValue, TValueStorage>
	: SerializableDictionaryBase<TKey, TValue, TValueStorage>
	where TValueStorage : SerializableDictionary.Storage<TValue>, new()
{
	#region Implementation of ISerializationCallbackReceiver

	public SerializableDictionary() { }

	public SerializableDictionary(IDictionary<TKey, TValue> dict) : base(dict) { }

	protected SerializableDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }

	protected override TValue GetValue(TValueStorage[] storage, int i)
	{
		return storage[i].data;
	}

	protected override void SetValue(TValueStorage[] storage, int i, TValue value)
	{
		// Each save creates a new wrapper per entry, which is why TValueStorage needs new().
		storage[i] = new TValueStorage();
		storage[i].data = value;
	}

	#endregion
}
