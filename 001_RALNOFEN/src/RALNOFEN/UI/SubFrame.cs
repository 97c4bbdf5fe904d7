using UnityEngine;

namespace RALNOFEN.UI
{
    // A frame shown inside a panel, told when it gains and loses the focus
    public abstract class SubFrame : MonoBehaviour
    {
        /// <summary>
        /// Abstract: every frame must implement both calls, even with an empty body.
        /// </summary>
        public abstract void FocusAcquired();

        public abstract void FocusLost();
    }
}
