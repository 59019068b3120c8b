/*
 * Serializable map from each currency type to the sprite shown for it.
 */
using UnityEngine;

[System.Serializable]
public class CurrencySprite : SerializableDictionaryBase<GameCurrencyType, Sprite>
{ }
