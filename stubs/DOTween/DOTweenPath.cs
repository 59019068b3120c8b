// Stand-in for DOTween Pro's DOTweenPath: a component holding a path's waypoints and settings as plain serialized fields.
using System.Collections.Generic;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only holds settings here; DOTween Pro's component also creates its own path tween from them.
    /// </summary>
    public class DOTweenPath : MonoBehaviour
    {
        public float delay;
        public float duration = 1;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public bool autoKill = true;
        public bool isSpeedBased;
        public bool relative;
        public bool isLocal;
        public bool isClosedPath;
        public PathType pathType = PathType.Linear;
        public PathMode pathMode = PathMode.Full3D;
        public int pathResolution = 10;
        public OrientType orientType = OrientType.None;
        public Transform lookAtTransform;
        public Vector3 lookAtPosition;
        public float lookAhead = 0.01f;
        public Vector3 forwardDirection = Vector3.forward;
        public Vector3 upDirection = Vector3.up;
        public List<Vector3> wps = new List<Vector3>();
    }
}
