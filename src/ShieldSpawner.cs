using UnityEngine;

// Raises the player's shield for a while: Activate shows it for the given seconds, Deactive drops it.
public class ShieldSpawner : MonoBehaviour
{
    public GameObject shield;

    private float remaining;

    public bool isActive
    {
        get { return remaining > 0f && shield != null && shield.activeSelf; }
    }

    public void Activate(float seconds)
    {
        remaining = seconds;
        if (shield != null)
            shield.SetActive(seconds > 0f);
    }

    public void Deactive()
    {
        remaining = 0f;
        if (shield != null)
            shield.SetActive(false);
    }

    private void Update()
    {
        if (remaining <= 0f)
            return;
        remaining -= Time.deltaTime;
        if (remaining <= 0f)
            Deactive();
    }
}
