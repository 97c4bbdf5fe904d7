/*
 * A Unity component that fires a UnityEvent when one of its listed keys is pressed, pairing
 * keys[i] with onKeyDownEvents[i] on every frame. InitializeKeys fills keys from keyString, a list
 * of KeyCode names separated by ", ". AddKeyListener copies the settings onto a new GameObject
 * marked DontDestroyOnLoad, so that listener persists across scene loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;


namespace TaskPattern
{
    public class GeneralTaskResponseKeyboardInput :MonoBehaviour, ITaskResponseViewKeyboardInputConfig
    {
        public bool keysEnabled;
        public List<KeyCode> keys;
        public string keyString;
        public List<UnityEvent> onKeyDownEvents;

        public void Update()
        {
            if(keysEnabled && keys != null)
            {
                for(int i = 0; i < keys.Count; i++)
                {
                    // onKeyDownEvents needs at least as many entries as keys; otherwise this
                    // indexing throws.
                    if(Input.GetKeyDown(keys[i])) onKeyDownEvents[i].Invoke();
                }
            }
        }

        public void InitializeKeys()
        {
            // Splitting uses exactly ", ", so "Space, Return" gives Space and Return. A null
            // keyString leaves keys empty, and Enum.Parse throws on a name that is not a KeyCode.
            List<string> keysSplit = keyString?.Split(", ")?.ToList();
            if(keys == null)
            {
                keys = new List<KeyCode>();
            }
            else
            {
                // The list is cleared in place, so any component that shares this list reference
                // sees the change.
                keys.Clear();
            }

            for(int i = 0; keysSplit != null && i < keysSplit.Count; i++)
            {
               keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), keysSplit[i]));
            }
        }

        public void AddKeyListener()
        {
            GameObject keyboardInputObject = new GameObject();
            keyboardInputObject.AddComponent<GeneralTaskResponseKeyboardInput>();
            GeneralTaskResponseKeyboardInput source = keyboardInputObject.GetComponent<GeneralTaskResponseKeyboardInput>();
            source.keysEnabled = keysEnabled;
            // The lists are assigned by reference, so the new listener shares keys and events with
            // this component.
            source.keys = keys;
            source.keyString = keyString;
            source.onKeyDownEvents = onKeyDownEvents;
            DontDestroyOnLoad(keyboardInputObject);
        }
    }
}
