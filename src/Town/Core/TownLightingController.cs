/*
 * ToggleDayNight stores the mode, stops any running blend, then either applies the tint at once or
 * starts Blend. Blend reads a start color and writes an interpolated tint through ApplyColor each
 * frame. Keeping the coroutine in transition lets a new toggle replace a running blend instead of
 * racing it.
 */
using System.Collections;
using System.Collections.Generic;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Tints a group of renderers for day or night, e.g. darkening a room when the lights go out.
    /// <see cref="DayNightController"/> switches every controller of the scene.
    /// </summary>
    public class TownLightingController : MonoBehaviour
    {
        /// <summary>
        /// Null entries in either list are skipped, not removed.
        /// </summary>
        [SerializeField] private List<SVGRenderer> svgRenderers = new List<SVGRenderer>();
        [SerializeField] private List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();
        [SerializeField] private Color dayColor = Color.white;
        [SerializeField] private Color nightColor = new Color(0.45f, 0.45f, 0.65f, 1f);

        private Coroutine transition;
        /// <summary>
        /// Read only by CurrentColor's fallback when there is no renderer to read.
        /// </summary>
        private bool isDay = true;

        /// <summary>
        /// Blends to the day or night tint over time seconds; 0 switches at once.
        /// </summary>
        public void ToggleDayNight(bool isDay, float time)
        {
            this.isDay = isDay;
            if (transition != null)
            {
                StopCoroutine(transition);
                transition = null;
            }

            Color target = isDay ? dayColor : nightColor;
            // An inactive object cannot start coroutines, so it gets the target tint at once
            // instead.
            if (time <= 0f || !gameObject.activeInHierarchy)
            {
                ApplyColor(target, 1f);
            }
            else
            {
                transition = StartCoroutine(Blend(target, time));
            }
        }

        private IEnumerator Blend(Color target, float time)
        {
            // Only the first renderer's color is read, so all renderers blend from that one color
            // even if their tints differed.
            Color start = CurrentColor();
            float elapsed = 0f;
            while (elapsed < time)
            {
                elapsed += Time.deltaTime;
                // Clamp01 caps overshoot: with time 0.5 and elapsed 0.6, the ratio 1.2 becomes 1,
                // giving exactly the target.
                ApplyColor(Color.Lerp(start, target, Mathf.Clamp01(elapsed / time)), 1f);
                yield return null;
            }
            ApplyColor(target, 1f);
            // Cleared so a later toggle does not stop a finished coroutine.
            transition = null;
        }

        private Color CurrentColor()
        {
            if (svgRenderers.Count > 0 && svgRenderers[0] != null)
            {
                return svgRenderers[0].color;
            }
            if (spriteRenderers.Count > 0 && spriteRenderers[0] != null)
            {
                return spriteRenderers[0].color;
            }
            // isDay was already set to the new mode, so this returns the tint of the mode being
            // left.
            return isDay ? nightColor : dayColor;
        }

        /// <summary>
        /// Sets the tint, keeping each renderer's own alpha.
        /// </summary>
        private void ApplyColor(Color color, float blend)
        {
            for (int i = 0; i < svgRenderers.Count; i++)
            {
                if (svgRenderers[i] != null)
                {
                    // Every caller passes blend 1, so the Lerp gives the target RGB exactly.
                    Color c = Color.Lerp(svgRenderers[i].color, color, blend);
                    c.a = svgRenderers[i].color.a;
                    svgRenderers[i].color = c;
                }
            }
            for (int i = 0; i < spriteRenderers.Count; i++)
            {
                if (spriteRenderers[i] != null)
                {
                    Color c = Color.Lerp(spriteRenderers[i].color, color, blend);
                    c.a = spriteRenderers[i].color.a;
                    spriteRenderers[i].color = c;
                }
            }
        }
    }
}
