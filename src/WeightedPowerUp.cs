/*
 * Non-generic subclass that provides a serializable PowerUpType-to-int dictionary type.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[System.Serializable]
public class WeightedPowerUp : SerializableDictionaryBase<PowerUpType, int> { }
