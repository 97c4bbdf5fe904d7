/*
 * Keeps Firebase push operations in a local buffer of BufferOperation records and replays them
 * against the server until none are left. Start runs _Start, which calls TryToSyncWithServer in a
 * loop. Each pass reloads the stored records through UpdateBuffer and re-sends them through Push
 * and PushAction, deleting every record whose upload returns a key. PushAction is also the public
 * entry point for new writes: it can save the write to the buffer, upload it, and then delete or
 * rewrite the buffered record. The _performingPushAction flag makes pushes run one at a time. The
 * _bufferOperations array is reloaded from storage by every sync and every push, so it is shared
 * state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using SimpleFirebaseUnity;
using SimpleFirebaseUnity.MiniJSON;
using LANRATIX.ACE;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.AdvancedCoroutine;
using LANRATIX.ACE.Core.Models;
using UnityEngine;

namespace LANRATIX.ACE.Core.FirebaseSyncBuffer
{
    /// <summary>
    /// Single component per app: Awake keeps the first instance, and Get returns it.
    /// </summary>
    public class SyncBufferManager : BaseComponent
    {
        public enum SyncResults
        {
            NothingToSync,
            Successful,
            Failed
        }

        public enum SyncStatus
        {
            Synchronizing,
            Synchronized,
            NotSynchronized
        }

        public delegate void SynchStatusChanged(SyncStatus status);

        public static SynchStatusChanged OnSynchStatusChanged;

        private static SyncBufferManager _instance;

        public bool AutoSync = true;

        private bool _SynchronizingWithServer;

        private bool _pushSuccessful;

        /// <summary>
        /// Last snapshot of stored buffer records, replaced wholesale by each UpdateBuffer call;
        /// null until the first load or when listing returns null.
        /// </summary>
        private BufferOperation[] _bufferOperations;

        private const string PREFSKEY = "prefsKey";

        /// <summary>
        /// Gate that serializes PushAction: set after WaitUntilPushAction returns and cleared on
        /// each exit path, so a path that skips clearing would stall every later push.
        /// </summary>
        private bool _performingPushAction;

        private Firebase pathChild;

        /// <summary>
        /// Reads the array without a null check, so it is only meaningful after UpdateBuffer has
        /// filled _bufferOperations.
        /// </summary>
        public bool BufferIsEmpty => _bufferOperations.Length == 0;

        public bool PerformingPushAction => _performingPushAction;

        public string LastErrorMessage { get; private set; }

        /// <summary>
        /// An empty or null buffer counts as Synchronized only while LastErrorMessage is empty.
        /// Otherwise the status depends solely on whether a sync pass is running.
        /// </summary>
        public SyncStatus SynchronizationStatus
        {
            get
            {
                if ((_bufferOperations == null || _bufferOperations.Length == 0) && string.IsNullOrEmpty(LastErrorMessage))
                {
                    return SyncStatus.Synchronized;
                }
                if (_SynchronizingWithServer)
                {
                    return SyncStatus.Synchronizing;
                }
                return SyncStatus.NotSynchronized;
            }
        }

        /// <summary>
        /// The first instance survives scene loads and runs base.Awake; any later copy destroys its
        /// whole GameObject.
        /// </summary>
        protected override void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
                base.Awake();
                DontDestroyOnLoad();
            }
            else
            {
                UnityEngine.Object.Destroy(base.gameObject);
            }
        }

        protected override void Start()
        {
            base.Start();
            StartCoroutine(_Start());
        }

        /// <summary>
        /// Callers yield on CoroutineRef and then read Value, as _Start does.
        /// </summary>
        public Coroutine<SyncResults> TryToSyncWithServer()
        {
            return StartCoroutine<SyncResults>(_tryToSyncWithServer());
        }

        /// <summary>
        /// Reloads every stored BufferOperation into _bufferOperations and logs each record's
        /// prefsKey and path. Any error from listing is rethrown only after the array and logs are
        /// handled.
        /// </summary>
        public IEnumerator UpdateBuffer()
        {
            yield return null;
            Coroutine<int> getOperationsRoutine = StartCoroutine<int>(Model<BufferOperation>.ListAll(this, delegate (List<BufferOperation> instances)
            {
                _bufferOperations = instances?.ToArray();
            }));
            yield return getOperationsRoutine.CoroutineRef;
            for (int i = 0; _bufferOperations != null && i < _bufferOperations.Length; i++)
            {
                string dataValue = GetDataValue(Json.Deserialize(_bufferOperations[i].JsonData), "prefsKey");
                if (dataValue != null)
                {
                    DebugX.LogWarning("BufferPrefKey: " + dataValue);
                }
                DebugX.LogWarning(i + ". BufferPath: " + _bufferOperations[i].Path);
            }
            getOperationsRoutine.ThrowExceptionIfAny();
        }

        private IEnumerator _tryToSyncWithServer()
        {
            // A second call during a running pass returns Successful at once without touching the
            // buffer.
            if (_SynchronizingWithServer)
            {
                yield return SyncResults.Successful;
            }
            else
            {
                _SynchronizingWithServer = true;
                _pushSuccessful = false;
                DebugX.LogWarning("Syncing buffer with server");
                // UpdateBuffer must finish first so the loop below sees the current stored
                // records.
                yield return StartCoroutine(UpdateBuffer());
                if (_bufferOperations == null || _bufferOperations.Length == 0)
                {
                    _SynchronizingWithServer = false;
                    yield return SyncResults.NothingToSync;
                    yield break;
                }
                SyncResults result = SyncResults.Successful;
                Coroutine<string>[] asyncTasks = new Coroutine<string>[_bufferOperations.Length];
                // Keeps this array because each PushAction reloads _bufferOperations, and
                // operations[index] must stay aligned with asyncTasks[index] for the delete step.
                BufferOperation[] operations = _bufferOperations;
                for (int i = 0; i < _bufferOperations.Length; i++)
                {
                    BufferOperation bufferOperation = _bufferOperations[i];
                    Firebase path = Firebase.CreateNew(bufferOperation.Host, "").Child(bufferOperation.Path);
                    Coroutine<string> coroutine;
                    switch (bufferOperation.OperationType)
                    {
                        case EOperationType.Push:
                            coroutine = Push(path, Json.Deserialize(bufferOperation.JsonData), bufferOperation.Parameters, true, EOperationDefinition.OnlyUpload);
                            break;
                        default:
                            // Only Push records are replayed; any other type aborts the pass with
                            // an exception.
                            throw new ArgumentOutOfRangeException();
                    }
                    asyncTasks[i] = coroutine;
                }
                // Tasks are awaited in order, and the _performingPushAction gate makes them upload
                // one after another. A failed push marks the whole result Failed but the loop
                // still tries the remaining records.
                for (int index = 0; index < asyncTasks.Length; index++)
                {
                    Coroutine<string> routine = asyncTasks[index];
                    DebugX.LogWarning("Push object: " + index);
                    yield return routine.CoroutineRef;
                    try
                    {
                        routine.ThrowExceptionIfAny();
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError(ex);
                        result = SyncResults.Failed;
                        DebugX.LogWarning("Error in push: " + ex.Message);
                        continue;
                    }
                    // The record is removed only when the push yielded a non-null key; otherwise
                    // it stays stored for the next pass.
                    if (routine.Value != null)
                    {
                        Coroutine<int> deleteRoutine = StartCoroutine<int>(operations[index].Delete());
                        yield return deleteRoutine.CoroutineRef;
                        try
                        {
                            deleteRoutine.ThrowExceptionIfAny();
                        }
                        catch (Exception ex)
                        {
                            // A failed delete is only logged, so the same record may be uploaded
                            // again on a later pass.
                            DebugX.LogWarning("Error deleting operation: " + ex.Message);
                        }
                    }
                }
                _SynchronizingWithServer = false;
                yield return result;
            }
        }

        public static SyncBufferManager Get()
        {
            return _instance;
        }

        /// <summary>
        /// The default TryUploadOrBuffer definition is used for new writes; replays from the buffer
        /// pass OnlyUpload.
        /// </summary>
        public Coroutine<string> Push(Firebase path, object data, string param = "", bool updateIfExists = true, EOperationDefinition operationDefinition = EOperationDefinition.TryUploadOrBuffer)
        {
            return StartCoroutine<string>(PushAction(path, data, param, updateIfExists, operationDefinition));
        }

        public IEnumerator PushAction(Firebase path, object data, string param = "", bool updateIfExists = true, EOperationDefinition operationDefinition = EOperationDefinition.TryUploadOrBuffer)
        {
            // Waits for any running push to finish before claiming the gate.
            yield return StartCoroutine(WaitUntilPushAction());
            _performingPushAction = true;
            LaunchOnSynchStatusChanged(SyncStatus.Synchronizing);
            // The definition is a flag set: one bit decides whether the write is saved locally,
            // the other whether it is uploaded.
            bool useBuffer = (operationDefinition & EOperationDefinition.OnlyBuffer) != 0;
            bool upload = (operationDefinition & EOperationDefinition.OnlyUpload) != 0;
            DataSnapshot snapshot = new DataSnapshot("");
            string key = null;
            FirebaseError error = null;
            BufferOperation bufferOperation = null;
            yield return StartCoroutine(UpdateBuffer());
            if (_bufferOperations != null)
            {
                DebugX.LogWarning("Buffersize: " + _bufferOperations.Length);
            }
            // Read before the key is stripped from data; it is "" when absent, never null.
            string prefsKey = GetDataValue(data, "prefsKey");
            if (useBuffer)
            {
                // The record is saved before uploading, so a write whose upload fails stays
                // buffered for TryToSyncWithServer to retry.
                Coroutine<BufferOperation> bufferRoutine = StartCoroutine<BufferOperation>(SaveToBuffer(EOperationType.Push, path, data, param));
                yield return bufferRoutine.CoroutineRef;
                bufferOperation = bufferRoutine.Value;
            }
            // The JSON round trip gives a detached copy that keeps prefsKey for re-buffering.
            // DeleteDataValue then swaps data for a new dictionary without prefsKey, so the key is
            // never uploaded.
            object dataCopy = Json.Deserialize(Json.Serialize(data));
            DeleteDataValue(ref data, "prefsKey");
            if (upload)
            {
                // A known prefsKey means the node already exists, so the data is written with
                // UpdateValue at path/prefsKey. Otherwise Push creates a new child node, and its
                // snapshot is kept for the key.
                if (!prefsKey.Equals(""))
                {
                    pathChild = path.Child(prefsKey);
                    pathChild.OnUpdateSuccess += delegate (Firebase sender, DataSnapshot ss)
                    {
                        key = sender.Key;
                    };
                    pathChild.OnUpdateFailed += delegate (Firebase sender, FirebaseError e)
                    {
                        error = e;
                    };
                    pathChild.UpdateValue(data, param);
                }
                else
                {
                    path.OnPushSuccess += delegate (Firebase sender, DataSnapshot ss)
                    {
                        key = sender.Key;
                        snapshot = ss;
                    };
                    path.OnPushFailed += delegate (Firebase sender, FirebaseError e)
                    {
                        error = e;
                    };
                    path.Push(data, param);
                }
                // Polls once per frame until one of the handlers above sets key or error.
                do
                {
                    yield return null;
                }
                while (key == null && error == null);
                // Cleared on each completed upload, so SynchronizationStatus reports Synchronized
                // again once the buffer is empty.
                LastErrorMessage = "";
                if (error != null)
                {
                    LaunchOnSynchStatusChanged(SyncStatus.NotSynchronized);
                    DebugX.LogWarning(string.Format("Error raised when pushing {0}", error));
                    LastErrorMessage = error.Message;
                    _performingPushAction = false;
                    // Returns without a key, leaving any buffered record in place.
                    yield break;
                }
                if (bufferOperation != null)
                {
                    // An Incomplete save is kept in the buffer. On the first save (no prefsKey),
                    // the old record is deleted and the pushed node's "name" becomes dataCopy's
                    // prefsKey. Saving that copy then makes SaveToBuffer update the record by key,
                    // so later saves target the same node.
                    if (GetDataValue(data, "FinishStatus").Equals("Incomplete"))
                    {
                        DebugX.LogWarning("Module saved as Incomplete");
                        DebugX.Log("Firebase key saved on local Buffer");
                        if (prefsKey.Equals(""))
                        {
                            yield return StartCoroutine(bufferOperation.Delete());
                            ((Dictionary<string, object>)dataCopy)[PREFSKEY] = ((Dictionary<string, object>)Json.Deserialize(snapshot.RawJson))["name"];
                        }
                        yield return StartCoroutine(SaveToBuffer(EOperationType.Push, path, dataCopy, param));
                    }
                    else
                    {
                        // A finished save no longer needs its local record.
                        string dataValue = GetDataValue(data, "gameType");
                        DebugX.Log("Match complete. Data buffer deleted for: " + dataValue);
                        yield return StartCoroutine(bufferOperation.Delete());
                    }
                }
                LaunchOnSynchStatusChanged(SyncStatus.Synchronized);
            }
            // Also reached when upload is off; the yielded key is then null.
            _pushSuccessful = true;
            DebugX.LogWarning("KEY: " + prefsKey);
            _performingPushAction = false;
            yield return key;
        }

        private IEnumerator WaitUntilPushAction()
        {
            yield return new WaitWhile(() => _performingPushAction);
        }

        /// <summary>
        /// Grows by one second per retry and is capped at ten: retry 1 waits 6s, retry 4 waits 9s,
        /// and retry 5 or more waits 10s.
        /// </summary>
        public static float GetWaitTimeExp(int retryCount)
        {
            if (retryCount >= 5)
            {
                return 10f;
            }
            return 5f + retryCount;
        }

        /// <summary>
        /// Does nothing when AutoSync is off. The retry condition reduces to Value !=
        /// NothingToSync, so even a Successful pass is followed by a wait and another pass. For
        /// example, Successful leads to a 6s wait, then NothingToSync ends the loop.
        /// </summary>
        private IEnumerator _Start()
        {
            if (!AutoSync)
            {
                yield break;
            }
            int actualTry = 0;
            Coroutine<SyncResults> syncRoutine;
            while (true)
            {
                syncRoutine = TryToSyncWithServer();
                yield return syncRoutine.CoroutineRef;
                actualTry++;
                if ((!_pushSuccessful && syncRoutine.Value != SyncResults.NothingToSync) || syncRoutine.Value != SyncResults.NothingToSync)
                {
                    yield return new WaitForSeconds(GetWaitTimeExp(actualTry));
                    continue;
                }
                break;
            }
            Debug.LogFormat("Buffer Sync with server result: {0}", syncRoutine.Value);
        }

        private void LaunchOnSynchStatusChanged(SyncStatus status)
        {
            if (OnSynchStatusChanged != null)
            {
                OnSynchStatusChanged(status);
            }
        }

        /// <summary>
        /// Returns "" for null data, a missing key or a null value, so callers can call Equals on
        /// the result. The round trip requires data to serialize to a JSON object, or the cast
        /// throws. The thread culture is set to en-US and left that way, which fixes how numbers
        /// are formatted.
        /// </summary>
        private string GetDataValue(object data, string key)
        {
            if (data == null)
            {
                return "";
            }
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            Dictionary<string, object> dictionary = (Dictionary<string, object>)Json.Deserialize(Json.Serialize(data));
            if (dictionary.ContainsKey(key))
            {
                if (dictionary[key] == null)
                {
                    return "";
                }
                return dictionary[key].ToString();
            }
            return "";
        }

        /// <summary>
        /// Returns the removed value as a string. It always replaces the caller's reference with a
        /// new dictionary, even when the key is missing, and leaves the original object unchanged.
        /// </summary>
        private string DeleteDataValue(ref object data, string key)
        {
            if (data == null)
            {
                return "";
            }
            Dictionary<string, object> dictionary = (Dictionary<string, object>)Json.Deserialize(Json.Serialize(data));
            string result = "";
            if (dictionary.ContainsKey(key))
            {
                result = ((dictionary[key] != null) ? dictionary[key].ToString() : "");
                dictionary.Remove(key);
            }
            data = dictionary;
            return result;
        }

        /// <summary>
        /// The last value yielded is the record itself, which PushAction reads from the coroutine's
        /// Value.
        /// </summary>
        private IEnumerator SaveToBuffer(EOperationType operationType, Firebase path, object data, string param = "")
        {
            DebugX.LogFormat("Saving buffer operation {0} {1}", operationType, path.FullKey);
            string pathKey = GetPathKey(ref data);
            BufferOperation operation = new BufferOperation
            {
                OperationType = operationType,
                Host = path.Host,
                Path = path.FullKey,
                JsonData = Json.Serialize(data),
                Parameters = param,
                Key = pathKey
            };
            // Without a prefsKey a new record is stored; with one, the record carrying that key is
            // updated instead of duplicated.
            if (pathKey == null)
            {
                yield return StartCoroutine<int>(operation.Save(true)).CoroutineRef;
                DebugX.LogWarning("Buffer saved");
            }
            else
            {
                yield return StartCoroutine<int>(operation.UpdateModelKey(true)).CoroutineRef;
                DebugX.LogWarning("Buffer updated");
            }
            yield return operation;
        }

        /// <summary>
        /// Unlike GetDataValue, this returns null when prefsKey is absent, which SaveToBuffer uses
        /// to choose between saving and updating.
        /// </summary>
        private string GetPathKey(ref object data)
        {
            Dictionary<string, object> dictionary = (Dictionary<string, object>)Json.Deserialize(Json.Serialize(data));
            if (dictionary.ContainsKey("prefsKey"))
            {
                return dictionary["prefsKey"].ToString();
            }
            return null;
        }
    }
}
