/*
 * Keeps a group of Text components at one shared font size. Each frame, Update compares every
 * component's text, rect and active state with a cached snapshot. On any change, DoBestFit runs
 * over the active components: it measures each one's best-fit size, capped at the font size
 * recorded when the list was built, then caps all of them at the smallest result. The add and
 * remove methods rebuild the snapshot list, which forces a refit on the next frame.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LinkedTextSize : MonoBehaviour
{
    [SerializeField] private List<Text> textComponents = null;

    /// <summary>
    /// Rebuilt from textComponents whenever the set changes; each entry records the component's
    /// fontSize at rebuild time as its upper bound.
    /// </summary>
    private List<TextInfo> textInfoList = null;

    void Awake()
    {
        UpdateTextInfoList();
    }

    public void AddTextComponent(Text addComponent)
    {
        textComponents.Add(addComponent);
        UpdateTextInfoList();
    }

    public void AddTextComponents(IEnumerable<Text> addComponents)
    {
        textComponents.AddRange(addComponents);
        UpdateTextInfoList();
    }

    public void RemoveTextComponent(Text removeComponent)
    {
        textComponents.Remove(removeComponent);
        UpdateTextInfoList();
    }

    public void RemoveTextComponents(IEnumerable<Text> removeComponents)
    {
        // Except also removes duplicates from the remaining list, because it returns distinct
        // elements.
        textComponents = textComponents.Except(removeComponents).ToList();
        UpdateTextInfoList();
    }

    private void UpdateTextInfoList()
    {
        // Null entries are skipped. New entries start with a null text, so the next Update always
        // sees a change and refits.
        textInfoList = new List<TextInfo>(textComponents.Count);

        foreach(var textComponent in textComponents)
        {
            if(textComponent == null)
            {
                continue;
            }

            var textInfo = new TextInfo { textComponent = textComponent, origTextSize = textComponent.fontSize };
            textInfoList.Add(textInfo);
        }
    }

    void Update()
    {
        if(textInfoList == null || textInfoList.Count == 0)
        {
            return;
        }

        var activeTextInfo = new List<TextInfo>(textInfoList.Count);
        bool doBestFit = false;
        foreach(TextInfo info in textInfoList)
        {
            Text textComponent = info.textComponent;
            if(textComponent == null)
            {
                continue;
            }

            // A change in any one component triggers a refit of all active components.
            if(info.text != textComponent.text || info.rect != textComponent.rectTransform.rect || info.active != textComponent.isActiveAndEnabled)
            {
                info.text = textComponent.text;
                info.rect = textComponent.rectTransform.rect;
                info.active = textComponent.isActiveAndEnabled;

                doBestFit = true;
            }

            // Inactive components are tracked for changes but left out of the fit, so a hidden
            // label never shrinks the visible ones.
            if(info.active == false)
            {
                continue;
            }

            activeTextInfo.Add(info);
        }

        if(doBestFit == true)
        {
            DoBestFit(activeTextInfo);
        }
    }

    private void DoBestFit(List<TextInfo> activeTextInfo)
    {
        var minBestFitSize = int.MaxValue;
        foreach(TextInfo info in activeTextInfo)
        {
            Text textComponent = info.textComponent;
            if(textComponent == null)
            {
                continue;
            }

            // The cap is reset to the original size before measuring, so the shared size can grow
            // back after a long text is shortened.
            textComponent.resizeTextMaxSize = info.origTextSize;

            textComponent.cachedTextGenerator.Invalidate();
            Vector2 textRectSize = textComponent.rectTransform.rect.size;
            TextGenerationSettings genSettings = textComponent.GetGenerationSettings(textRectSize);
            // Measured at scale factor 1, so the result is in the same units as resizeTextMaxSize.
            genSettings.scaleFactor = 1;
            textComponent.cachedTextGenerator.Populate(textComponent.text, genSettings);

            // Example: two labels with original size 40 whose best fits measure 32 and 28 both end
            // up with resizeTextMaxSize 28.
            minBestFitSize = Math.Min(minBestFitSize, textComponent.cachedTextGenerator.fontSizeUsedForBestFit);
        }

        // The value stays int.MaxValue when there are no active components with a component, and
        // then no caps are changed.
        if(minBestFitSize != int.MaxValue)
        {
            foreach(TextInfo info in activeTextInfo)
            {
                Text textComponent = info.textComponent;
                if(textComponent == null)
                {
                    continue;
                }

                textComponent.resizeTextMaxSize = minBestFitSize;
            }
        }
    }

    private class TextInfo
    {
        public Text textComponent;
        public string text;
        public Rect rect;
        public int origTextSize;
        public bool active;
    }
}
