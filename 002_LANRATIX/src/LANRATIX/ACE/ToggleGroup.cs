/*
 * Puts all UIToggle children into a group number unique to this component, and reports the name of
 * whichever toggle is on.
 */
using System;
using LANRATIX.ACE.Core;
using UnityEngine;
using UnityEngine.Collections;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace LANRATIX.ACE{

    public class ToggleGroup: BaseComponent
    {
        static int usedGroups = 0;

        UIToggle[] toggles;
        int group;

        protected override void Awake()
        {
            base.Awake();
            
            toggles = GetComponentsInChildren<UIToggle>();
            usedGroups++;
            // A static counter gives each instance the next number, starting at 1, so each
            // ToggleGroup gets a distinct group.
            group = usedGroups;

            foreach(var t in toggles)
            {
                t.group = group;
            }
        }

        public string value
        {
            get{
                // Takes the first toggle that is on and returns null when none is.
                var on = Array.Find(toggles, (UIToggle t) => t.value);
                if(on!=null)
                    return on.gameObject.name;
                return null;
            }
        }

	}
}
