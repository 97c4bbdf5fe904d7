/*
 * Per-type index of saved model keys, stored as JSON in PlayerPrefs under "data._keys." followed
 * by the type's full name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LANRATIX.ACE.Core.Models {
    [Serializable] 
    public class ModelKeys<T> {
        [SerializeField] public List<string> KeyList = new List<string>(0);
        
        private const string BasePath = "data._keys";

        private static string GetPath() {
            return $"{BasePath}.{typeof(T).FullName}";
        }

        public void Load() {
            JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString(GetPath()), this);
            // Keeps KeyList non-null after loading, so callers can add and remove without checks.
            if (KeyList == null) {
                KeyList = new List<string>(0);
            }
        }

        /// <summary>
        /// New keys are random GUID strings.
        /// </summary>
        public static string GenerateId() {
            return Guid.NewGuid().ToString();
        }

        public void Save() {
            var path = GetPath();
            var dataJson = JsonUtility.ToJson(this, true);
            PlayerPrefs.SetString(path, dataJson);
        }
    }
}
