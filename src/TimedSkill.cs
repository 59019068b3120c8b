using UnityEngine;

// A skill that makes an item every interval seconds while it is enabled.
public class TimedSkill : MonoBehaviour
{
    public float interval = 1f;

    private float elapsed;

    protected virtual void OnEnable()
    {
        elapsed = 0f;
    }

    protected virtual void Update()
    {
        elapsed += Time.deltaTime;
        if (interval <= 0f || elapsed < interval)
            return;
        elapsed -= interval;
        GenerateItem();
    }

    protected virtual void GenerateItem()
    {
    }
}
