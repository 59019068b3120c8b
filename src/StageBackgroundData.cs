/*
 * Serializable map from each stage background value to its level environment.
 */
using UnityEngine;

[System.Serializable]
public class StageBackgroundData : SerializableDictionaryBase<
	StageBackground,
	LevelEnviroment>
{ }
