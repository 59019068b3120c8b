// Stand-in for the serializable-dictionary asset: a Dictionary that asset data can fill (the engine reads a JSON object into it).
using System;
using System.Collections.Generic;

[Serializable]
public class SerializableDictionaryBase<TKey, TValue> : Dictionary<TKey, TValue>
{
}
