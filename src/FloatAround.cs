/*
 * Drifts an object endlessly between random local positions inside a min/max box using DOTween.
 * Start picks a target and tweens there at speed units per second, and the completion callback
 * calls Start again, so the loop never ends. Enabling and disabling resume or pause the tweens on
 * this transform.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class FloatAround : BaseMove
{
    public Vector3 maxPosition;
    public Vector3 minPosition;

    [Range(0.0f, 1.0f)]
    public float minDistance = 0.5f;

    private Transform cachedTransform;
    private Vector3 target;

    void Awake()
    {
        cachedTransform = gameObject.transform;
        target = minPosition;
    }

    void Start()
    {
        target = ResetTarget();
        cachedTransform.DOLocalMove(target, speed, false).SetSpeedBased().SetEase(Ease.InOutQuad).OnComplete(() => { Start(); }).Restart();
    }

    /// <summary>
    /// The next x lies at least minDistance of the box width away from the current target, on
    /// whichever side fits. For example, with a range of 0 to 10, a target of 3 and minDistance
    /// 0.5, maxTarget is 8, which is below 10, so x is drawn from 8 to 10. Y is drawn anywhere in
    /// the box, and z is kept.
    /// </summary>
    public Vector3 ResetTarget()
    {
        float minTarget = target.x - minDistance * (maxPosition.x - minPosition.x);
        float maxTarget = target.x + minDistance * (maxPosition.x - minPosition.x);

        if (maxTarget < maxPosition.x)
        {
            minTarget = maxTarget;
            maxTarget = maxPosition.x;
        }
        else if (minTarget > minPosition.x)
        {
            maxTarget = minTarget;
            minTarget = minPosition.x;
        }

        return new Vector3(UnityEngine.Random.Range(minTarget, maxTarget), UnityEngine.Random.Range(minPosition.y, maxPosition.y), cachedTransform.localPosition.z);
    }

    #region Control Methods
    void OnEnable()
    {
        cachedTransform.DOPlay();
    }

    void OnDisable()
    {
        cachedTransform.DOPause();
    }
    #endregion
}
