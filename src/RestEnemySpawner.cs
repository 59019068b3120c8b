/*
 * Moves enemies along their paths like the base spawner but stops them at chosen waypoints, where
 * each plane fires for restTime seconds before moving on.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

public class RestEnemySpawner : EnemySpawner
{
    public int[] restPoints;
    public float restTime;

    /// <summary>
    /// Per-waypoint flags, rebuilt from the latest path on each MoveAlongPath call and shared by
    /// every plane's callback.
    /// </summary>
    bool[] restPointCheck;
    
    protected override void SetUpPlane(Airplane plane, int index)
    {
        plane.onDied += OnEnemyDied;
        plane.onKilled += OnEnemyKilled;
    }

    protected override TweenerCore<Vector3, Path, PathOptions> MoveAlongPath(Airplane plane, int index)
    {
        var tween = base.MoveAlongPath(plane, index);

        if (tween != null)
        {
            restPointCheck = new bool[tweenPath.wps.Count];
            // Indices beyond the path are skipped, so restPoints {1, 3} on a three-waypoint path
            // flags only index 1.
            for (int i = 0; i < restPoints.Length; i++)
            {
                int point = restPoints[i];
                if (point >= restPointCheck.Length)
                {
                    continue;
                }

                restPointCheck[point] = true;
            }

            tween.OnWaypointChange(point =>
            {
                OnWaypointTweenChange(point, plane, index);
            });
        }
        return tween;
    }

    void OnWaypointTweenChange(int point, Airplane plane, int index)
    {
        if (restPoints.Length <= 0)
        {
            return;
        }

        if (point >= restPointCheck.Length)
        {
            return;
        }
        
        if (restPointCheck[point])
        {
            StartCoroutine(Rest(plane));
        }
    }

    IEnumerator Rest(Airplane plane)
    {
        // DOPause halts every tween on the transform, so DOPlay resumes the path from the same
        // spot.
        plane.transform.DOPause();
        plane.Fire();
        yield return new WaitForSeconds(restTime);
        plane.CeaseFire();
        plane.transform.DOPlay();
    }
}
