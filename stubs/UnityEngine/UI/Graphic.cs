// Stand-in for the Unity engine: Graphic and MaskableGraphic, the drawable UI components; nothing is drawn,
// colour, material and raycast settings are kept.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;
        [NonSerialized] private Coroutine m_Fade;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; SetVerticesDirty(); }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set { m_Material = value; SetMaterialDirty(); }
        }

        public virtual Material defaultMaterial
        {
            // Always null in this stub, whereas Unity returns the canvas's default UI material.
            get { return null; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        /// <summary>The nearest Canvas up the hierarchy.</summary>
        public Canvas canvas
        {
            get { return GetComponentInParent<Canvas>(); }
        }

        /// <summary>The renderer holding the tint the graphic is shown with (its colour times this tint).</summary>
        public CanvasRenderer canvasRenderer
        {
            get
            {
                // Added on first read here; in Unity the graphic requires a CanvasRenderer, so one
                // is already present.
                CanvasRenderer r = GetComponent<CanvasRenderer>();
                if (r == null) r = gameObject.AddComponent<CanvasRenderer>();
                return r;
            }
        }

        /// <summary>Fades the renderer's tint to a colour over the duration, on the player loop's clock.</summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
        }

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            if (!useRGB && !useAlpha) return;
            CanvasRenderer r = canvasRenderer;
            Color from = r.GetColor();
            Color to = from;
            if (useRGB)
            {
                to.r = targetColor.r;
                to.g = targetColor.g;
                to.b = targetColor.b;
            }
            if (useAlpha) to.a = targetColor.a;
            if (m_Fade != null)
            {
                StopCoroutine(m_Fade);
                m_Fade = null;
            }
            if (duration <= 0f || !isActiveAndEnabled)
            {
                r.SetColor(to);
                return;
            }
            m_Fade = StartCoroutine(Fade(r, from, to, duration, ignoreTimeScale));
        }

        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            CrossFadeColor(new Color(1f, 1f, 1f, alpha), duration, ignoreTimeScale, true, false);
        }

        private System.Collections.IEnumerator Fade(CanvasRenderer r, Color from, Color to, float duration, bool ignoreTimeScale)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                yield return null;
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                r.SetColor(Color.Lerp(from, to, Mathf.Clamp01(elapsed / duration)));
            }
            m_Fade = null;
        }

        public virtual void SetAllDirty()
        {
            SetVerticesDirty();
            SetMaterialDirty();
        }

        /// <summary>
        /// Empty in this stub: Unity queues the graphic for a mesh rebuild here, and
        /// SetMaterialDirty queues a material rebuild, but nothing is rebuilt here.
        /// </summary>
        public virtual void SetVerticesDirty()
        {
        }

        public virtual void SetMaterialDirty()
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
