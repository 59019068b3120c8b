/*
 * Serializable holder for a timestamp parsed from the clock service's JSON.
 */
using UnityEngine;

[System.Serializable]
public class NetworkClock
{
    public double timestamp;
}
