/*
 * Plays pooled splash particle effects at a given position, parent and sorting layer, together
 * with a water-splash sound. PlayEffect asks TryGetParticle for an idle system. The pool reuses a
 * system that is not playing, or grows up to poolSize new instances made from effectPrefab. When
 * every pooled system is playing and the pool is full, PlayEffect does nothing, and no sound plays
 * either.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Holiday
{
    public class HolidaySplashEffect : MonoBehaviour
    {
        [SerializeField]
        private GameObject effectPrefab;

        [SerializeField]
        private int poolSize;

        private Queue<ParticleSystem> particlePool = new Queue<ParticleSystem>();

        public void PlayEffect(Vector3 position, Transform parent, int layer, int order)
        {
            ParticleSystem targetPS;

            if (TryGetParticle(out targetPS))
            {
                ParticleSystemRenderer[] renderers = targetPS.GetComponentsInChildren<ParticleSystemRenderer>();

                for (int i = 0; i < renderers.Length; i++)
                {
                    // Every child renderer gets the caller's sorting layer and order, so all parts
                    // of the splash draw at the same depth.
                    renderers[i].sortingLayerID = layer;
                    renderers[i].sortingOrder = order;
                }

                targetPS.transform.parent = parent;
                targetPS.transform.position = position;
                targetPS.Play();
                LocalSceneManager.Instance.SoundPlayer.Play("SwimmingPool_WaterSplash", transform);
            }
        }

        /// <summary>
        /// Walks the queue at most once and moves each checked system to the back, so a found idle
        /// system also ends up at the back. Example: with poolSize 3 and two systems that are both
        /// playing, neither is idle, so a third instance is created and queued.
        /// </summary>
        private bool TryGetParticle(out ParticleSystem ps)
        {
            ps = null;
            int i = particlePool.Count;

            while (i > 0)
            {
                ps = particlePool.Dequeue();
                particlePool.Enqueue(ps);

                if (ps.isPlaying)
                {
                    ps = null;
                    i--;
                }
                else
                {
                    i = 0;
                }
            }

            if (ps == null && particlePool.Count < poolSize)
            {
                ps = GetNewInstance();
                particlePool.Enqueue(ps);
            }

            return ps != null;
        }

        private ParticleSystem GetNewInstance()
        {
            // New instances start parented under this component, and PlayEffect reparents them
            // each time they are used.
            GameObject prefab = Instantiate(effectPrefab.gameObject);
            ParticleSystem ps = prefab.GetComponent<ParticleSystem>();
            ps.transform.parent = transform;
            return ps;
        }
    }
}
