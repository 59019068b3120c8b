/*
 * Serializable map from each sound type to its default audio clip.
 */
using UnityEngine;

[System.Serializable]
public class DefaultSound : SerializableDictionaryBase<SoundType, AudioClip>
{ }
