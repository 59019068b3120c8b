/*
 * Draws a straight beam bullet and runs its whole life from one coroutine started on each enable.
 * The optional warning shows a marker kept inside the camera view, then a thin, harmless guide
 * line. After that the edge collider is switched on and a fixed-update loop keeps laying the line
 * and collider from the origin to the end point. The width then grows to full, the beam lasts
 * `duration` seconds, and it is returned to the pool, with a fade first when `animated` is set.
 * `HitObject`, `OnTriggerEnter2D` and `OnTriggerStay2D` share the `lastTimes` table, which spaces
 * out repeated hits on each target.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class LaserBullet : Bullet
{
    public bool passThrough;
    public bool bounce;
    public LineRenderer lineRenderer;
    public EdgeCollider2D edgeCollider2D;

    public Transform warnEff;
    public Transform head;
    public Transform tail;
    public Transform body;
    public Transform headPos;
    public Transform tailPos;

    public float width = 0.5f;
    public float duration = 2;
    public float hitDeltaTime = 0.1f;
    public float warn = 1;
    /// <summary>
    /// -5 has every bit set except bit 2 (value 4), so the raycast tests every layer but layer 2.
    /// </summary>
    public LayerMask castMask = -5;

    public bool animated = true;
    public bool present;
    /// <summary>
    /// One cached yield is shared by the grow and fade loops, so each 0.05 width step waits about
    /// 0.01 s.
    /// </summary>
    WaitForSeconds waitAnim = new WaitForSeconds(0.01f);
    /// <summary>
    /// Keyed by target object and holding the time of its last hit; nothing in this class clears
    /// it, so entries outlive pool reuse.
    /// </summary>
    Dictionary<GameObject, float> lastTimes = new Dictionary<GameObject, float>();
    private Vector3 endPosition;
    protected override void Awake()
    {
        base.Awake();
        lineRenderer.sortingLayerName = "Bullet";
    }
    private void OnDisable()
    {
        // Emptying the line keeps a reused beam from showing its old points before the next
        // `UpdatePosition`; stopping coroutines ends the endless `Updating` loop.
        lineRenderer.positionCount = 0;
        StopAllCoroutines();
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        StartCoroutine(Activating(duration));
    }
    private IEnumerator Activating(float duration)
    {
        if (warn > 0)
        {
            if (warnEff != null)
            {
                // The viewport position is clamped to 0.1..0.9 on both axes, keeping the marker
                // 10% inside the screen: an origin at viewport x 1.3 puts the marker at x 0.9.
                // Depth in z is kept for the way back to world space.
                var relStartPos = Camera.main.WorldToViewportPoint(cachedTransform.position);
                relStartPos.x = Mathf.Clamp(relStartPos.x, 0.1f, 0.9f);
                relStartPos.y = Mathf.Clamp(relStartPos.y, 0.1f, 0.9f);
                warnEff.position = Camera.main.ViewportToWorldPoint(relStartPos);
                warnEff.gameObject.SetActive(true);
                yield return Constants.wait1Sec;
            }

            // During the preview the collider is off, so it deals no damage. The 0.05 line is laid
            // once with no raycast and does not follow the bullet for the `warn` seconds.
            edgeCollider2D.enabled = false;
            lineRenderer.widthMultiplier = 0.05f;
            UpdatePosition(false);
            yield return new WaitForSeconds(warn);

            if (warnEff != null)
            {
                warnEff.gameObject.SetActive(false);
            }
        }

        // Only from here is the beam re-laid every physics step with the raycast check.
        StartCoroutine(Updating());
        edgeCollider2D.enabled = true;

        if (head != null)
        {
            head.gameObject.SetActive(true);
        }
        if (tail != null)
        {
            tail.gameObject.SetActive(true);
        }
        if (animated)
        {
            // Grows by 0.05 per step: from the 0.05 preview to a width of 0.5 takes about nine
            // steps.
            while (lineRenderer.widthMultiplier < width)
            {
                lineRenderer.widthMultiplier += 0.05f;
                yield return waitAnim;
            }
        }
        // Setting the exact width covers the non-animated case and any float overshoot from the
        // loop.
        lineRenderer.widthMultiplier = width;
        if (body != null)
        {
            body.gameObject.SetActive(true);
        }

        // `duration` counts from full width, so the whole life is the marker wait plus `warn`, the
        // growth and `duration`.
        yield return new WaitForSeconds(duration);
        ReturnToPool();
    }
    private IEnumerator Updating()
    {
        // This loop has no exit of its own and keeps running during `Dying`; only
        // `StopAllCoroutines` in `OnDisable` ends it.
        var wait = new WaitForFixedUpdate();
        while (true)
        {
            UpdatePosition(true);
            yield return wait;
        }
    }
    private void UpdatePosition(bool check)
    {
        // Without a tail anchor the end point is a fixed reach along the local right axis: 4 units
        // in present mode, 6 otherwise, taken from the shooter's position as a world point.
        if (tailPos.IsNull())
        {
            endPosition = cachedTransform.position + (present ? cachedTransform.right * 4 : cachedTransform.right * 6);
            if (check && !passThrough)
            {
                // The ray reaches 10 units while the defaults are 4 or 6, so a hit 8 units away
                // lengthens the beam to 8 rather than cutting it.
                RaycastHit2D raycast2D = Physics2D.Raycast(cachedTransform.position, cachedTransform.right, 10, castMask);
                if (raycast2D.collider != null)
                {
                    // raycast2D.point is a world position, like the defaults above.
                    endPosition = raycast2D.point;
                }
            }
        }
        else
        {
            endPosition = tailPos.position;
        }
        // The head offset is taken in local space, and the cast to Vector2 drops z.
        Vector2 relStartPosition = headPos.IsNull() ? Vector3.zero : cachedTransform.InverseTransformPoint(headPos.position);
        Vector2 relFinalPosition = cachedTransform.InverseTransformPoint(endPosition);
        // Zeroing local y keeps the beam straight along the local x axis: an end at local (5, 1.2)
        // is drawn at (5, 0).
        relFinalPosition.y = 0;
        // Only active parts are moved, and head and tail are still off during the warning, so the
        // preview moves just the line.
        if (head != null && head.gameObject.activeSelf)
        {
            head.localPosition = relStartPosition;
        }
        if (body != null && body.gameObject.activeSelf)
        {
            body.localPosition = relStartPosition;
        }
        if (tail != null && tail.gameObject.activeSelf)
        {
            tail.localPosition = new Vector3(relFinalPosition.x, relFinalPosition.y, -1);
        }

        var points = new List<Vector2> { relStartPosition, relFinalPosition };
        // The collider and the line get the same two local points, so the damage area matches the
        // drawn beam.
        edgeCollider2D.points = points.ToArray();
        lineRenderer.positionCount = points.Count;
        lineRenderer.SetPositions(Array.ConvertAll(points.ToArray(), (input) => new Vector3(input.x, input.y, 0)));
    }
    /// <summary>
    /// The empty override keeps the base class's per-frame `Update` from running for this bullet.
    /// </summary>
    protected override void Update()
    {
    }
    protected override void HitObject(GameObject obj)
    {
        base.HitObject(obj);
        // A hit made through the base path also restarts this target's timer.
        lastTimes[obj] = Time.time;
    }
    /// <summary>
    /// A target staying inside the beam is hit again at most once every hitDeltaTime seconds (0.1 s
    /// by default, so about 10 hits per second), each target on its own timer.
    /// </summary>
    private void OnTriggerStay2D(Collider2D col)
    {
        float lastTime;
        // An unknown target leaves `lastTime` at 0, so its first stay check compares against the
        // full `Time.time`.
        lastTimes.TryGetValue(col.gameObject, out lastTime);
        float deltaTime = Time.time - lastTime;
        if (deltaTime > hitDeltaTime)
        {
            OnTriggerEnter2D(col);
        }
    }
    public override void OnTriggerEnter2D(Collider2D col)
    {
        // Resetting its timer on every enter gives each new contact a full hitDeltaTime before it
        // can be hit again.
        lastTimes[col.gameObject] = Time.time;
        base.OnTriggerEnter2D(col);
    }
    public override void ReturnToPool()
    {
        // When animated, the beam fades in `Dying` before pooling; otherwise it is pooled at once
        // and its parts are hidden right after.
        if (animated)
        {
            StartCoroutine(Dying());
        }
        else
        {
            base.ReturnToPool();
            if (tail != null)
            {
                tail.gameObject.SetActive(false);
            }
            if (head != null)
            {
                head.gameObject.SetActive(false);
            }
            if (body != null)
            {
                body.gameObject.SetActive(false);
            }
        }
    }
    private IEnumerator Dying()
    {
        // The collider goes off first, so a fading beam can no longer hit anything.
        edgeCollider2D.enabled = false;
        if (body != null)
        {
            body.gameObject.SetActive(false);
        }
        if (tail != null)
        {
            tail.gameObject.SetActive(false);
        }
        // Shrinks 0.05 per step until 0.01 or less: a width of 0.5 needs about ten steps, and the
        // head stays visible until the fade ends.
        while (lineRenderer.widthMultiplier > 0.01f)
        {
            lineRenderer.widthMultiplier -= 0.05f;
            yield return waitAnim;
        }
        if (head != null)
        {
            head.gameObject.SetActive(false);
        }

        base.ReturnToPool();
    }
}
