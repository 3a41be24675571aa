/*
 * Draws a line through a list of transforms and updates each vertex from its transform every
 * frame. The Vector2 cast drops z, so every vertex lies at z zero.
 */
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using ZenvoRix;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterRope : MonoBehaviour, IInitializeable
    {
        [SerializeField] private LineRenderer lineRender;
        [SerializeField] private List<Transform> points;

        public void Initialize()
        {
            // Update writes one vertex per point and relies on this count matching the list.
            lineRender.positionCount = points.Count;
        }

        private void Update()
        {
            if (points.Count > 0) {
                for (int i = 0; i < points.Count; i++) {
                    lineRender.SetPosition(i, (Vector2)points[i].position);
                }
            }
        }
    }
}
