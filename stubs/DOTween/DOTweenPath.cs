// Working replacement for the DOTween tweening library: the path component, holding path data only.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>A path set up in the scene; the enemies read it and start their own DOPath tweens.</summary>
    public class DOTweenPath : MonoBehaviour
    {
        public List<Vector3> wps = new List<Vector3>();
        public PathType pathType = PathType.Linear;
        public int pathResolution = 10;
        public Color pathColor = Color.white;
        public Ease easeType = Ease.Linear;
        public int loops = 1;
    }
}
