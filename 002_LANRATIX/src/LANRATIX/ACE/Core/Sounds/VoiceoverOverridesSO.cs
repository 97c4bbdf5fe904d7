/*
 * Asset that lists, for one language, which voiceover names are replaced by a sequence of other
 * clip names. BuildDictionary turns the list into a lookup for VoiceoverManager. When sameOnTouch
 * is set, it also registers the name with an .onTouch suffix so that handheld requests match.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LANRATIX.ACE.Core.Sounds
{
    [CreateAssetMenu(fileName = "VoiceoverOverride", menuName = "ScriptableObjects/VoiceoverOverride", order = 1)]
    public class VoiceoverOverridesSO : ScriptableObject
    {
        public string Language;
        public List<VoiceoverOverride> OverridesList;

        public Dictionary<string, List<string>> OverridesDictionary;

        public void BuildDictionary()
        {
            OverridesDictionary = new Dictionary<string, List<string>>();
            foreach (var voiceover in OverridesList)
            {
                // Add throws if two entries share an OriginalKey. Both suffix variants point to
                // the same KeyList instance.
                OverridesDictionary.Add(voiceover.OriginalKey, voiceover.KeyList);

                if (voiceover.sameOnTouch)
                {
                    OverridesDictionary.Add(voiceover.OriginalKey + ".onTouch", voiceover.KeyList);
                }
            }
        }
    }
}
