using UnityEngine;

namespace Study
{
    public enum SessionElementType
    {
        //Altering the order or removing elements will break all instances of this enum
        Battery,
        Message,
        Script,
        End,
        ScriptedEnd,
        MatML,
        /// <summary>
        /// MAX is 6; Battery is 0, so an element that was never set reads as Battery.
        /// </summary>
        MAX
        //Add new items here only
    }
}
