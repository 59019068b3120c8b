/*
 * Pairs the milisec value with a currency reward.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Custom/Online Gift")]
public class OnlineGift : ScriptableObject
{
    public double milisec;
    public GameCurrency reward;
}
