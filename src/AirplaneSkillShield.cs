/*
 * Shows the shield object on Activate and hides it on Deactivate.
 */
using UnityEngine;

public class AirplaneSkillShield : AirplaneSkill
{
    [SerializeField]
    private GameObject shield;

    public override void Activate()
    {
        shield.SetActive(true);
    }

    public override void Deactivate()
    {
        shield.SetActive(false);
    }
}
