/*
 * Swaps NGUI label fonts by language. Each LanguageSpecificFontHolder maps reference fonts to
 * proxy fonts with a size scale, and FallbackFont entries point by index at pairs whose proxy font
 * they replace. One instance persists across scenes; each scene load adds a FontSwitcherObserver
 * under the UIRoot, and its localize calls schedule ReloadFont after 0.3 seconds. ReloadFont
 * applies the current language's pairs to the loaded labels, or, when that language has no entry,
 * swaps proxies for fallbacks and divides the sizes back by the scale.
 */
using System;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine;

namespace LANRATIX.ACE.UI.Utils.FontUtils
{
    [Serializable]
    class LanguageSpecificFontHolder
    {
        public string language;
        public FontFontPair[] fontPairs;
    }

    [Serializable]
    class FontFontPair
    {
        public UIFont fontRef;
        public UIFont fontProxy;
        /// <summary>
        /// Multiplier for a label's font size when it switches to the proxy, for example 30 x 0.8 =
        /// 24.
        /// </summary>
        [Range(0, 1)]
        public float proxyScale;
    }

    [Serializable]
    class FallbackFont
    {
        public UIFont fallback;
        public FallbackFontPointer[] pointers;
    }

    [Serializable]
    class FallbackFontPointer
    {
        /// <summary>
        /// Index into the reloader's fonts array, then into that entry's fontPairs.
        /// </summary>
        public int languageIndex;
        public int pairIndex;
    }

    public class UILabelFontReloader : MonoBehaviour
    {
        public static UILabelFontReloader Instance { get; private set; }

        string currentLanguage
        {
            get
            {
                return Localization.language;
            }
        }

        [SerializeField]
        string testLanguage;

        [SerializeField]
        LanguageSpecificFontHolder[] fonts;

        [SerializeField]
        FallbackFont[] fallbacks;

        LanguageSpecificFontHolder selectedPairs;

        /// <summary>
        /// The first instance becomes the persistent singleton, and a later one destroys only this
        /// component, not its GameObject. The sceneLoaded handler is added in both cases and
        /// removed in OnDisable.
        /// </summary>
        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(Instance);
            }
            else if (Instance != this)
            {
                Destroy(this);
            }

            SceneManager.sceneLoaded += CreateSceneObserver;
        }

        void OnDisable()
        {
            SceneManager.sceneLoaded -= CreateSceneObserver;
        }

        public void ReloadFont(string language)      
        {
            try
            {
                // First throws when no entry matches the language, and that case is treated as "no
                // switch": the fallbacks are applied instead.
                selectedPairs = fonts.First(x => x.language == language);
            }
            catch (Exception) // No font switch for the current language
            {
                ReloadFontsWithFallbacks();
                return;
            }
            

            foreach (var pair in selectedPairs.fontPairs)
            {
                // Labels are matched by font name across everything FindObjectsOfTypeAll returns,
                // which includes inactive labels and assets.
                var uiLabels = Resources.FindObjectsOfTypeAll<UILabel>().Where(x => x.ambigiousFont.name == pair.fontRef.name);

                foreach(var lbl in uiLabels)
                {
                    if (lbl != null)
                    {
                        if (pair.fontProxy != null)
                        {
                            lbl.ambigiousFont = pair.fontProxy;

                            // The size is scaled and truncated: 30 x 0.85 = 25.5, stored as 25.
                            // Once a label carries the proxy, a later reload no longer matches it
                            // by reference name, unless the proxy has the same name, so it is not
                            // scaled twice.
                            var newFontSize = lbl.fontSize * pair.proxyScale;
                            lbl.fontSize = (int)newFontSize;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Switches one label using the current language's pair for its font. When a match is
        /// missing, First throws, the exception is swallowed and the label stays unchanged. The
        /// size is scaled even when fontProxy is null.
        /// </summary>
        public void RequestSingleSwitch(UILabel lbl)
        {
            try
            {
                var pair = fonts.First(x => x.language == currentLanguage)
                    .fontPairs.First(x => x.fontRef.name == lbl.ambigiousFont.name);

                if (pair.fontProxy != null)
                    lbl.ambigiousFont = pair.fontProxy;

                var newFontSize = lbl.fontSize * pair.proxyScale;
                lbl.fontSize = (int)newFontSize;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Looks for the language and pair whose proxy matches the label's font, then takes the
        /// first fallback pointing at them. Only the inner loop breaks, so the last matching
        /// language wins, and with no match both indexes stay 0.
        /// </summary>
        void RequestSingleSwitchFromFallback(UILabel lbl)
        {
            var langIndex = 0;
            var pairIndex = 0;

            for(int i = 0; i < fonts.Length; ++i)
            {
                var font = fonts[i];
                for (int j = 0; j < font.fontPairs.Length; ++j)
                {
                    if (font.fontPairs[j].fontProxy.name == lbl.ambigiousFont.name)
                    {
                        langIndex = i;
                        pairIndex = j;
                        break;
                    }
                }
            }

            var fallback = fallbacks.FirstOrDefault(
                x => x.pointers.FirstOrDefault(
                    y => y.languageIndex == langIndex
                    && y.pairIndex == pairIndex) != null
                );

            if (fallback == null)
                return;

            lbl.ambigiousFont = fallback.fallback;
        }

        public void ReloadFont()
        {
            ReloadFont(currentLanguage);
        }

        /// <summary>
        /// Reverses the proxy switch: labels that use a pointed-to proxy get the fallback font, and
        /// their size is divided by proxyScale, for example 25 / 0.85 = 29.4, stored as 29.
        /// Truncation can therefore leave the size one below the original.
        /// </summary>
        void ReloadFontsWithFallbacks()
        {
            foreach (var fallback in fallbacks)
            {
                foreach (var pair in fallback.pointers)
                {
                    var fntPair = fonts[pair.languageIndex].fontPairs[pair.pairIndex];


                    foreach (var lbl in Resources.FindObjectsOfTypeAll<UILabel>().Where(x => x.ambigiousFont.name == fntPair.fontProxy.name))
                    {
                        lbl.ambigiousFont = fallback.fallback;

                        var newFontSize = lbl.fontSize / fntPair.proxyScale;
                        Debug.LogWarningFormat("Calcualted new font size: {0}", newFontSize);
                        lbl.fontSize = (int)newFontSize;
                    }
                }
            }
        }

        public void OnLocalize()
        {
            // Invoke calls the method by name with no arguments after 0.3 seconds, which reaches
            // the parameterless ReloadFont.
            Invoke("ReloadFont", 0.3f);
        }

        /// <summary>
        /// Adds at most one observer per root. It returns when no UIRoot exists or the root already
        /// holds an observer; otherwise it places a new GameObject with the observer under the
        /// UIRoot, and the observer's Awake then triggers a reload.
        /// </summary>
        void CreateSceneObserver(Scene scene, LoadSceneMode mode)
        {
            var uiRoot = FindObjectOfType<UIRoot>();

            if (uiRoot == null)
                return;

            if (uiRoot.GetComponentInChildren<FontSwitcherObserver>() != null)
                return;
                        
            var observerObj = new GameObject("Font switcher Observer (Generated)");
            observerObj.transform.SetParent(uiRoot.transform);
            
            observerObj.AddComponent<FontSwitcherObserver>();
        }
    }
}
