/*
 * Serializable map from each pre-item type to its display sprite.
 */
using UnityEngine;

[System.Serializable]
public class PreItemSprite : SerializableDictionaryBase<PreItemType, Sprite>
{ }
