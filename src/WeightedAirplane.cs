/*
 * [System.Serializable] type that declares no members and only sets SerializableDictionaryBase's
 * key and value types to int.
 */
using UnityEngine;

[System.Serializable]
public class WeightedAirplane : SerializableDictionaryBase<int, int>
{}
