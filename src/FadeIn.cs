/*
 * Each time the object is enabled, waits a real-time delay, drops the CanvasGroup alpha to zero in
 * five steps, then returns it to its pool, destroys it, or deactivates it and restores the alpha
 * read on enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class FadeIn : MonoBehaviour
{
    public float duration = 0.5f;
    public float delay;

    public bool destroyOnComplete;
    CanvasGroup group;
    float oriAlpha;

    void OnEnable()
    {
        group = GetComponent<CanvasGroup>();
        oriAlpha = group.alpha;
        StartCoroutine(Fade());
    }

    IEnumerator Fade()
    {
        yield return new WaitForSecondsRealtime(delay);
        const int step = 5;

        int count = 0;
        while (count < step)
        {
            count++;
            // Alpha goes 0.8, 0.6, 0.4, 0.2, 0; with duration 0.5 each step waits 0.1 s of
            // unscaled time.
            group.alpha = 1 - (float)count/step;
            yield return new WaitForSecondsRealtime(duration/step);
        }
        if (destroyOnComplete)
        {
            PooledObject p = GetComponent<PooledObject>();
            if (p)
            {
                p.ReturnToPool();
            }
            else
            {
                Destroy(gameObject);
            }
        }else
        {
            gameObject.SetActive(false);
            group.alpha = oriAlpha;
        }
    }
}
