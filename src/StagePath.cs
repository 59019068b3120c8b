/*
 * Settings for moving an object along a DOTweenPath, with a field-by-field comparison that tells
 * whether two paths are set up the same way.
 */
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(DOTweenPath))]
public class StagePath : MonoBehaviour
{
    public bool orient = true;
    public float restTime;
    public StagePathStartFrom moveToPath;
    public bool destroyOnComplete;
    public StagePathRoll roll;
    public int[] restPoints = new int[0];

    private DOTweenPath _path;

    /// <summary>
    /// GetComponentInChildren also checks this GameObject, and the found path is cached after the
    /// first call.
    /// </summary>
    public DOTweenPath Path()
    {
        if (_path == null)
        {
            _path = gameObject.GetComponentInChildren<DOTweenPath>();
        }
        return _path;
    }

    /// <summary>
    /// Returns false at the first difference found; orient is not compared.
    /// </summary>
    public bool HasSameValue(object other)
    {
        // A null argument or any other type fails the "is" test and gives false.
        if (!(other is StagePath))
            return false;

        StagePath t = other as StagePath;
        if (t.moveToPath != moveToPath)
            return false;
        if (t.roll != roll)
            return false;
        if (t.destroyOnComplete != destroyOnComplete)
            return false;
        if (t.restTime != restTime)
            return false;
        // The lengths are checked before the loop, so both arrays can be indexed safely with i.
        if (t.restPoints.Length != restPoints.Length)
            return false;
        for (int i = 0; i < t.restPoints.Length; ++i)
        {
            if (t.restPoints[i] != restPoints[i])
                return false;
        }

        // Both objects must have a DOTweenPath, because Path() is dereferenced without a null
        // check.
        if (t.Path().pathType != Path().pathType)
            return false;
        if (t.Path().orientType != Path().orientType)
            return false;
        if (t.Path().loops != Path().loops)
            return false;
        if (t.Path().isClosedPath != Path().isClosedPath)
            return false;
        if (t.Path().wps.Count != Path().wps.Count)
            return false;
        for (int i = 0; i < t.Path().wps.Count; ++i)
        {
            // Unity's Vector3 inequality uses a small tolerance, so waypoints that differ only by
            // tiny float noise count as equal.
            if (t.Path().wps[i] != Path().wps[i])
                return false;
        }

        return true;
    }
}
