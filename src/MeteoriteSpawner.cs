/*
 * Spawns meteorites from pooled prefabs at random intervals once Spawner is called. Each one moves
 * along a copy of a single DOTween path, shifted by a random preset offset plus a random height. A
 * meteorite's health scales with the selected level and difficulty, and it returns to the pool
 * when its path tween completes.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class MeteoriteSpawner : MonoBehaviour {
    public DOTweenPath tweenPath;//To access tweenPath.wps directly
    public Airplane[] meteorites;
    public Vector3[] positionOffsets;

    public float minDeltaTime = 0.5f;
    public float maxDeltaTime = 1f;
    public float minY = 3;
    public float maxY = 4;

    public event OnAirplaneKilled onEnemyKilled;

    public void Spawner()
    {
        StartCoroutine(SpawnMeteorite());
    }

    IEnumerator SpawnMeteorite()
    {
        // The loop runs for as long as the spawner object exists, waiting a random time between
        // minDeltaTime and maxDeltaTime between spawns.
        while(gameObject)
        {
            int randomIndex = UnityEngine.Random.Range( 0, meteorites.Length );
            Airplane meteorite = meteorites[randomIndex].GetPooledInstance<Airplane>();
            int level = PlayerPrefsManager.selectedLevel;
            int diff = PlayerPrefsManager.selectedLevelDifficulty * 5;
            // Health grows geometrically with exponent level plus difficulty times 5. With delta
            // 0.1, level 2 and difficulty 1 this is base times 1.1^7, about 1.95. The base comes
            // from the prefab, so a reused instance does not compound.
            meteorite.maxHealthPoint = meteorites[randomIndex].maxHealthPoint * Mathf.Pow(1 + meteorite.healthPointDelta, level+diff);
            // Integer Range excludes 3, so the uniform scale is 1 or 2.
            float size = UnityEngine.Random.Range(1, 3);
            meteorite.transform.localScale = new Vector3( size, size, size );
            float deltaTime = UnityEngine.Random.Range( minDeltaTime, maxDeltaTime );
            float yOffset = UnityEngine.Random.Range(minY, maxY);
            randomIndex = UnityEngine.Random.Range( 0, positionOffsets.Length );
            Vector3 positionOffset = positionOffsets[randomIndex];
            positionOffset += new Vector3(0,yOffset,0);
            // ToArray gives a fresh array on each spawn, so adding the offset below never shifts
            // the shared waypoints.
            Vector3[] path = tweenPath.wps.ToArray();
            SetupMeteorite( meteorite,  path, positionOffset);
            yield return new WaitForSeconds( deltaTime );
        }
    }

    private void SetupMeteorite( Airplane meteorite,  Vector3[] path , Vector3 positionOffset) {
        meteorite.tag = "Enemy";
        // Subscribed on each spawn and removed in OnEnemyDied or at the path's end, so a reused
        // pooled instance does not add a second handler.
        meteorite.onDied += OnEnemyDied;
        for (int i = 0; i < path.Length; i++)
        {
            path[i] += positionOffset;
        }

        meteorite.transform.position = path[0];

            meteorite.transform.DOPath(path, tweenPath.duration, tweenPath.pathType, PathMode.Sidescroller2D, tweenPath.pathResolution) 
            // If it had [SpeedBased] option...
            .SetSpeedBased(tweenPath.isSpeedBased) //...force it here
            .SetOptions(
                tweenPath.isClosedPath,
                AxisConstraint.None, AxisConstraint.None //That is, don't use these options
            )
            .SetAutoKill(tweenPath.autoKill)
            .SetEase(tweenPath.easeType).SetLoops(tweenPath.loops, tweenPath.loopType)
            
            .OnComplete( () => {
                this.OnCompleteTween(meteorite);
            } )
            .Play();
    }

    public void OnCompleteTween(Airplane plane) {
        plane.onDied -= OnEnemyDied;
        plane.ReturnToPool();
    }

    public virtual void OnEnemyDied( Airplane plane ) {
        plane.onDied -= OnEnemyDied;
    }
}
