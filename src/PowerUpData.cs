/*
 * Serializable map from each power-up type to its PowerUp data.
 */
using UnityEngine;

[System.Serializable]
public class PowerUpData : SerializableDictionaryBase<PowerUpType, PowerUp>
{ }
