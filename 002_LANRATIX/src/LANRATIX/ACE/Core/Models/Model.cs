/*
 * Generic base for records persisted as JSON in PlayerPrefs. Each instance lives at
 * "<ModelPath>.<Key>", and a per-type ModelKeys index lists every saved key so ListAll can rebuild
 * the collection. Save, Delete and Load are coroutines that do their work on the first step and
 * then yield once. Save keeps the index in step with the stored entries, while Load requires a key
 * and overwrites the instance's fields in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AlriDex.Utils;
using UnityEngine;

namespace LANRATIX.ACE.Core.Models {
    public abstract class  Model<T> where T : Model<T>, new() {
        [SerializeField] public string Key;
        [SerializeField] public int UpdatedAt;
        [SerializeField] public int CreatedAt;
        
        public abstract void Validate();
        protected abstract string ModelPath();

        public string InstancePath() {
            // For example, a BufferOperation with Key "abc" maps to "data.syncBuffer.abc".
            return $"{ModelPath()}.{Key}";
        }

        public IEnumerator Save(bool setUpdatedAt = true) {
            // Because Save is an iterator, validation runs on the first step of the coroutine, not
            // when Save is called; a failure is logged and rethrown to whatever drives it.
            try {
                Validate();
            } catch (ModelInstanceValidationException e) {
                Debug.LogWarning(e);
                throw;
            } 
            
            var modelKeys = new ModelKeys<T>();
            modelKeys.Load();
            
            if (Key == null) {
                AssignNewKey(modelKeys);
            }
            if (setUpdatedAt) {
                UpdatedAt = DateTimeUtils.UnixTimestamp();
            }
            // A zero CreatedAt is treated as unset and takes the update timestamp.
            if (CreatedAt == 0) {
                CreatedAt = UpdatedAt;
            }

            var dataJson = JsonUtility.ToJson(this, true);

            PlayerPrefs.SetString(InstancePath(), dataJson);

            // Duplicate keys are never added, so re-saving an existing instance leaves the index
            // unchanged.
            if (!modelKeys.KeyList.Contains(Key)) {
                modelKeys.KeyList.Add(Key);
                modelKeys.Save();
            }
            
            yield return null;
        }

        public IEnumerator UpdateModelKey(bool setUpdatedAt = true) {
            var modelKeys = new ModelKeys<T>();
            modelKeys.Load();
            
            if (modelKeys.KeyList.Contains(Key)) {
                modelKeys.KeyList.Remove(Key);
            }
            
            yield return Save(setUpdatedAt);
        }

        public void AssignNewKey(ModelKeys<T> modelKeys = null) {
            if (modelKeys == null) {
                modelKeys = new ModelKeys<T>();
                modelKeys.Load();
            }

            Key = ModelKeys<T>.GenerateId();
            CreatedAt = DateTimeUtils.UnixTimestamp();
        }

        public IEnumerator Delete() {
            PlayerPrefs.DeleteKey(InstancePath());

            var modelKeys = new ModelKeys<T>();
            modelKeys.Load();
            modelKeys.KeyList.Remove(Key);
            modelKeys.Save();
            
            yield return null;
        }

        public IEnumerator Load() {
            if (Key == null) {
                throw new Exception("This instance can't be loaded because it doesn't have a key defined");
            }
            JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString(InstancePath()), this);

            yield return null;
        }

        /// <summary>
        /// Only sets the key; the other fields stay at their defaults until Load.
        /// </summary>
        public static T Create(string key = null) {
            var instance = new T {
                Key = key
            };

            return instance;
        }

        public delegate void GetInstanceList(List<T> instances);

        /// <summary>
        /// Starts one Load per indexed key on the initiator and waits for all of them. It then
        /// passes the list to the optional callback and yields the list as the final value.
        /// </summary>
        public static IEnumerator ListAll(BaseComponent initiator, GetInstanceList callback = null) {
            var modelKeys = new ModelKeys<T>();
            modelKeys.Load();

            List<T> instances = new List<T>(modelKeys.KeyList.Count);
            List<Coroutine> coroutines = new List<Coroutine>(modelKeys.KeyList.Count);

            foreach (var key in modelKeys.KeyList) {
                var instance = Create(key);
                instances.Add(instance);
                coroutines.Add(initiator.StartCoroutine(instance.Load()));
            }

            foreach (var coroutine in coroutines) {
                yield return coroutine;
            }

            if (callback != null) {
                callback(instances);
            }
            
            yield return instances;
        }
    }
}
