using System;
using System.Collections.Generic;

/// <summary>
/// Dictionary base for the inspector-filled sound tables.
/// </summary>
[Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
{
}
