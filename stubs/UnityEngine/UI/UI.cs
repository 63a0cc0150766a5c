// Stand-in for the Unity engine's UI components (graphics, text, images, buttons, dropdowns, mesh effects):
// a plain replacement written from what the game's scripts call, so the game's logic can run without the
// engine. Nothing is drawn; these hold their values, and events fire when invoked from code.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;

        /// <summary>
        /// Empty here; in Unity it marks the mesh for rebuilding, which runs mesh effects such as
        /// Shadow.
        /// </summary>
        public void SetVerticesDirty()
        {
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    /// <summary>Holds what a text layout would report; here the best-fit size is simply the text's size.</summary>
    public class TextGenerator
    {
        public int fontSizeUsedForBestFit { get; set; }
    }

    public class Text : MaskableGraphic
    {
        [NonSerialized] private TextGenerator generator;

        public string text { get; set; } = "";

        public int fontSize { get; set; } = 14;

        public bool resizeTextForBestFit { get; set; }

        public int resizeTextMaxSize { get; set; } = 40;

        public TextGenerator cachedTextGenerator
        {
            get
            {
                if (generator == null)
                {
                    generator = new TextGenerator();
                }
                // Reports the font size, capped at resizeTextMaxSize under best fit, without
                // measuring the text; Unity's generator reports the size that actually fits the
                // rectangle, which can be smaller.
                generator.fontSizeUsedForBestFit = resizeTextForBestFit ? Math.Min(fontSize, resizeTextMaxSize) : fontSize;
                return generator;
            }
        }
    }

    public class Image : MaskableGraphic
    {
        private Sprite overrideSpriteValue;

        public Sprite sprite { get; set; }

        /// <summary>Shown instead of sprite while set.</summary>
        public Sprite overrideSprite
        {
            get => overrideSpriteValue != null ? overrideSpriteValue : sprite;
            set => overrideSpriteValue = value;
        }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;

        public Image image => GetComponent<Image>();

        public Animator animator => GetComponent<Animator>();
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [NonSerialized] private ButtonClickedEvent clicked = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get => clicked;
            set => clicked = value;
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        private List<OptionData> optionList = new List<OptionData>();
        private int selected;

        public List<OptionData> options
        {
            get => optionList;
            set => optionList = value ?? new List<OptionData>();
        }

        public Text captionText { get; set; }

        /// <summary>Writes the selected option's text into captionText.</summary>
        public void RefreshShownValue()
        {
            if (captionText != null)
            {
                captionText.text = selected < optionList.Count ? optionList[selected].text : "";
            }
        }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public class VertexHelper
    {
        private readonly List<UIVertex> vertices = new List<UIVertex>();

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(vertices);
        }

        public void Clear() => vertices.Clear();

        public void AddUIVertexTriangleStream(List<UIVertex> verts) => vertices.AddRange(verts);
    }

    public abstract class BaseMeshEffect : Behaviour
    {
        protected Graphic graphic => GetComponent<Graphic>();

        public virtual bool IsActive() => isActiveAndEnabled;

        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect
    {
        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);

        /// <summary>
        /// Adds no vertices here; Unity's Shadow adds a copy of the mesh shifted by effectDistance.
        /// </summary>
        public override void ModifyMesh(VertexHelper vh)
        {
        }
    }

    public class Outline : Shadow
    {
    }
}
