// Stand-in for DOTween's path component: holds the waypoints drawn in a scene; it does not play by itself.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenPath : MonoBehaviour
    {
        public List<Vector3> wps = new List<Vector3>();
    }
}
