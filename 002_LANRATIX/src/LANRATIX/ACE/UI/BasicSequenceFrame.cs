/*
 * Holds the inspector settings a sequence frame exposes through ISequenceFrame: whether the next
 * and back buttons show, and how long to wait for the next button. It fires its OnEnter event when
 * the frame is entered.
 */
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Utilities;
using UnityEngine;
using UnityEngine.Events;

namespace LANRATIX.ACE.UI
{
    public class BasicSequenceFrame : BaseComponent, ISequenceFrame
    {
        #region Serializable fields

        [SerializeField] 
        protected bool showNextButton = true;
        [SerializeField]
        protected bool showBackButton;
        /// <summary>
        /// Defaults to -1. The shown code only passes it on through NextButtonWait.
        /// </summary>
        [SerializeField]
        protected float nextButtonWait = -1;
        [SerializeField]
        protected UnityEvent OnEnter;
        #endregion
        #region Properties
        public bool ShowNextButton
        {
            get { return showNextButton; }
        }

        public bool ShowBackButton
        {
            get { return showBackButton; }
        }

        public float NextButtonWait
        {
            get { return nextButtonWait; }
        }

        #endregion
        #region Public methods

        /// <summary>
        /// frameIndex is ignored here. Subclasses may override this and use it, and should call the
        /// base method to keep OnEnter firing.
        /// </summary>
        public virtual void EnterOnSequence(int frameIndex)
        {
            OnEnter.Invoke();
        }

        #endregion
    }
}
