/*
 * Pairs an invite count with the currency reward tied to it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Custom/Invite Gift")]
public class InviteGift : ScriptableObject
{
    public int inviteTotal;
    public GameCurrency reward;
}
