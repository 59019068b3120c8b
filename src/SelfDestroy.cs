using UnityEngine;

// Ends its object duration seconds after it is enabled: back to its pool, or destroyed.
public class SelfDestroy : MonoBehaviour
{
    public float duration;

    private float elapsed;

    private void OnEnable()
    {
        elapsed = 0f;
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < duration)
            return;
        PooledObject pooled = GetComponent<PooledObject>();
        if (pooled != null)
            pooled.ReturnToPool();
        else
            Destroy(gameObject);
    }
}
