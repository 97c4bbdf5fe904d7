/*
 * Builds a lookup of voiceover clip settings by key from the serialized array during Awake, and
 * hands the settings out through GetVoiceover.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.PlatformSpecifics;
using LANRATIX.ACE.Core.Utils;
using UnityEngine;

namespace LANRATIX.ACE.Core.Sounds
{
    public class CommonVoiceovers : BaseComponent
    {
        [SerializeField]
        private AudioClipConfig[] _commonVoiceovers;

        private Dictionary<string, AudioClipConfig> _commonVoiceoversDic;

        public AudioClipConfig GetVoiceover(string key)
        {
            // The dictionary indexer throws KeyNotFoundException for an unknown key, so callers
            // must use keys that are present in the array.
            var defaultStruct = _commonVoiceoversDic[key];
            if (defaultStruct.Key.Equals("")) throw new Exception("Not valid AudioClipConfig");
            return defaultStruct;
        }

        protected override void Awake()
        {
            base.Awake();
            _commonVoiceoversDic = new Dictionary<string, AudioClipConfig>();

            // Dictionary.Add throws on a repeated Key, so every entry in the array needs a
            // distinct key.
            foreach (var config in _commonVoiceovers)
            {
                _commonVoiceoversDic.Add(config.Key, config);
            }
        }
    }
}
