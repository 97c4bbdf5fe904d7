// Stand-in for the Unity engine: UI graphics (Graphic, Image, RawImage, Text and its text metrics) and the canvas.
using System;
using UnityEngine.EventSystems;
using UnityStandIn;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        Color m_Color = Color.white;
        Material m_Material;

        public virtual Color color { get => m_Color; set { m_Color = value; SetVerticesDirty(); } }
        public virtual Material material { get => m_Material; set { m_Material = value; SetMaterialDirty(); } }
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();

        /// <summary>
        /// Both dirty calls do nothing here, whereas Unity queues the graphic for a rebuild of its
        /// mesh or material before the next render.
        /// </summary>
        public virtual void SetMaterialDirty() { }
        public virtual void SetVerticesDirty() { }
        /// <summary>
        /// Leaves the mesh empty, unlike Unity's Graphic, whose default fills a quad covering the
        /// rect in the graphic's color.
        /// </summary>
        protected virtual void OnPopulateMesh(VertexHelper vh) => vh.Clear();
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class VertexHelper
    {
        public void Clear() { }
    }

    public class Image : MaskableGraphic, IScreenPicture
    {
        Sprite m_Sprite, m_OverrideSprite;
        float m_FillAmount = 1f;

        public Sprite sprite { get => m_Sprite; set { m_Sprite = value; SetVerticesDirty(); } }
        public Sprite overrideSprite { get => m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; set { m_OverrideSprite = value; SetVerticesDirty(); } }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }

        // The sprite the code gave it (a scene's images hold none here), unless it is transparent.
        string IScreenPicture.ScreenPicture => overrideSprite == null || color.a <= 0f ? null : ConsoleScreen.Picture(overrideSprite.name, color);
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    }

    public class Text : MaskableGraphic, IScreenText
    {
        string m_Text = "";
        TextGenerator m_Generator;

        public virtual string text { get => m_Text; set { m_Text = value ?? ""; SetVerticesDirty(); } }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMinSize { get; set; } = 10;
        public int resizeTextMaxSize { get; set; } = 40;
        public TextGenerator cachedTextGenerator => m_Generator ??= new TextGenerator();

        public TextGenerationSettings GetGenerationSettings(Vector2 extents) => new TextGenerationSettings
        {
            generationExtents = extents,
            fontSize = fontSize,
            resizeTextForBestFit = resizeTextForBestFit,
            resizeTextMinSize = resizeTextMinSize,
            resizeTextMaxSize = resizeTextMaxSize,
            scaleFactor = canvas != null ? canvas.scaleFactor : 1f,
        };

        string IScreenText.ScreenText => m_Text;
    }

    public static class LayoutRebuilder
    {
        // Nothing is laid out on the console screen.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }

    /// <summary>
    /// Holds the ratio only, whereas Unity's fitter resizes the RectTransform to keep that ratio.
    /// </summary>
    public class AspectRatioFitter : UIBehaviour
    {
        public float aspectRatio { get; set; } = 1f;
    }

    /// <summary>
    /// Performs no raycasts, unlike Unity's, which finds the graphics under a pointer for the event
    /// system.
    /// </summary>
    public class GraphicRaycaster : UIBehaviour
    {
    }
}

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
        public int sortingOrder { get; set; }
        public Camera worldCamera { get; set; }

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (var t = transform.parent; t != null; t = t.parent)
                {
                    var c = t.GetComponent<Canvas>();
                    if (c != null) root = c;
                }
                return root;
            }
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;

        // Whether the groups above a component let it be seen (alpha) and clicked (interactable, blocksRaycasts).
        internal static void Allowed(Component c, out bool visible, out bool clickable)
        {
            visible = clickable = true;
            for (var t = c.transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (g.alpha <= 0f) visible = false;
                    if (!g.interactable || !g.blocksRaycasts) clickable = false;
                }
        }
    }

    public struct TextGenerationSettings
    {
        public Vector2 generationExtents;
        public int fontSize;
        public bool resizeTextForBestFit;
        public int resizeTextMinSize;
        public int resizeTextMaxSize;
        public float scaleFactor;
    }

    // Text metrics of a plain monospaced face: a glyph is half the font size wide, a line 1.2 font sizes high.
    public sealed class TextGenerator
    {
        public int fontSizeUsedForBestFit { get; private set; }

        public void Invalidate() => fontSizeUsedForBestFit = 0;

        /// <summary>
        /// Only picks a font size and returns true, building none of the glyph vertices, lines or
        /// characters that Unity's generator produces.
        /// </summary>
        public bool Populate(string str, TextGenerationSettings settings)
        {
            int size = settings.fontSize;
            if (settings.resizeTextForBestFit)
            {
                size = settings.resizeTextMaxSize;
                while (size > settings.resizeTextMinSize && !Fits(str ?? "", size, settings)) size--;
            }
            fontSizeUsedForBestFit = size;
            return true;
        }

        static bool Fits(string str, int size, TextGenerationSettings s)
        {
            int perLine = Math.Max(1, (int)(s.generationExtents.x / (size * 0.5f)));
            int lines = 0;
            foreach (var part in str.Split('\n')) lines += Math.Max(1, (part.Length + perLine - 1) / perLine);
            return lines * size * 1.2f <= s.generationExtents.y;
        }
    }
}
