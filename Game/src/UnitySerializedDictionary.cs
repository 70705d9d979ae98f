/*
 * A Dictionary that Unity can serialize by storing its keys and values in two parallel lists,
 * which are rebuilt into entries after loading.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class UnitySerializedDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
{
	[SerializeField]
	[HideInInspector]
	private List<TKey> keyData;
	[SerializeField]
	[HideInInspector]
	private List<TValue> valueData;

	public void OnAfterDeserialize()
	{
		Clear();
		for (int i = 0; i < keyData.Count; i++)
		{
			// Keys and values are paired by index, and a repeated key keeps its last value.
			this[keyData[i]] = valueData[i];
		}
	}

	public void OnBeforeSerialize()
	{
		keyData = new List<TKey>(Keys);
		valueData = new List<TValue>(Values);
	}
}
