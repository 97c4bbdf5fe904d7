/*
 * Holds serializable timing and trial settings for one game, stored in milliseconds and also
 * offered in seconds. It can be saved to and loaded from PlayerPrefs as JSON, under a path built
 * from the subclass's GetPath plus the instance key.
 */
using System;
using RALNOFEN.Storage;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.PlatformSpecifics;
using UnityEngine;

namespace LANRATIX.ACE.Games.GenericGame
{
    [Serializable]
    public abstract class BaseGameDefinition
    {
        /// <summary>
        /// These keys are the same names BaseGame registers for generation: the enum names plus
        /// "DEMO".
        /// </summary>
        public static string INITIAL_KEY = GameType.Initial.ToString();
        public static string STARTINGWINDOW_KEY = GameType.StartingWindow.ToString();
        public static string REAL_KEY = GameType.Real.ToString();
        public static string DEMO_KEY = "DEMO";

        public string                   key;
        public int interTrialIntervalVariation = 100;
        public int responseWindowInterval = 800;
        public int minStartResponseWI = 100;
        public int minimumResponseTimeWindow = 150;

        public int                      interTrialInterval    = 800;
        public int                      trialResultInterval   = 200;
        public bool TrialsUsingAllRules = true;
        public int                      correctStepFactor     = 10;
        public int incorrectStepFactor = 40;
        public int trialCount = 30;

        /// <summary>
        /// Each Sec property divides its millisecond field by 1000, for example 800 ms gives 0.8 s.
        /// </summary>
        public float ResponseWindowIntervalSec
        {
            get { return this.responseWindowInterval / 1000.0f; }
        }

        public float InterTrialIntervalSec
        {
            get { return this.interTrialInterval  / 1000.0f; }
        }

        public float TrialResultIntervalSec
        {
            get { return this.trialResultInterval / 1000.0f; }
        }

        public float CorrectStepFactorSec
        {
            get { return this.correctStepFactor / 1000.0f; }
        }

        public float IncorrectStepFactorSec
        {
            get { return this.incorrectStepFactor / 1000.0f; }
        }

        public float InterTrialIntervalVariationSec
        {
            get { return this.interTrialIntervalVariation / 1000.0f; }
        }
        
        protected abstract string GetPath();

        public string GetKey(GameType gameType)
        {
            return "";
        }

        public BaseGameDefinition(string key)
        {
            this.key = key;
        }

        public BaseGameDefinition()
        {
        }

        public void SetKey(string key)
        {
            this.key = key;
        }
        
        /// <summary>
        /// Throws if the key is null or empty, so SetKey or the key constructor must run before
        /// Load, Save or IsSpecifiedInStorage.
        /// </summary>
        public string GetStoragePath()
        {
            if(key == null || key.Equals(""))
                throw new Exception("key not set");

            return GetPath() + key;
        }

        /// <summary>
        /// Overwrites this object's serialized fields in place from the stored JSON.
        /// </summary>
        public void Load()
        {
            var json = PlayerPrefs.GetString(GetStoragePath());
            JsonUtility.FromJsonOverwrite(json, this);
        }
        
        /// <summary>
        /// JsonUtility writes the serializable instance fields, so the static key constants are not
        /// stored.
        /// </summary>
        public void Save()
        {
            var storagePath = GetStoragePath();
            var json = JsonUtility.ToJson(this);
            PlayerPrefs.SetString(storagePath, json);
        }

        public bool IsSpecifiedInStorage()
        {
            return PlayerPrefs.HasKey(GetStoragePath());
        }

        
        
    }
}
