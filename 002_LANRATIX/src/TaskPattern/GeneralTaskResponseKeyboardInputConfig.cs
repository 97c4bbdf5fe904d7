/*
 * Holds a reference to the keyboard input component used as a keyboard input config.
 */
using UnityEngine;
using UnityEngine.Events;


namespace TaskPattern
{
    public class GeneralTaskResponseKeyboardInputConfig : ITaskResponseViewKeyboardInputConfig
    {
        public GeneralTaskResponseKeyboardInput keyboardInputObject;
    }
}
