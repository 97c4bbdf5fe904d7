/*
 * Intro view for the UFO task. It shows its container and an optional intro panel, fills the
 * panel's message and button label, and turns a button tap into a view event. It can also play one
 * of its keyframe sequences, picked by id, and report back through a single stored callback. Every
 * panel operation does nothing when the elements hold no intro panel of the UFO subtype.
 */
using System;
using UnityEngine;
using DG.Tweening;
using ZENTANOR;
using RALNOFEN.Extensions;
using KT.Extensions;

namespace EFMat
{
    public class EFmatUFOTaskIntroView : EFmatTaskIntroView
    {
        // Callbacks
        Action _sequenceDone;

        // Cast elements and config to appropriate type
        protected EFmatUFOTaskIntroViewElements _elements { get { return Elements as EFmatUFOTaskIntroViewElements; } }
        /// <summary>
        /// Null when Config is not an EFmatUFOTaskIntroViewConfig.
        /// </summary>
        protected EFmatUFOTaskIntroViewConfig _config { get { return Config as EFmatUFOTaskIntroViewConfig; } }

        /// <summary>
        /// Null when there are no elements, when there is no panel, or when the panel is not an
        /// EFMatUFOTaskIntroPanelViewElements, so callers check it before use.
        /// </summary>
        protected EFMatUFOTaskIntroPanelViewElements _introPanel { 
            get { 
                if( _elements?.introPanelViewElements == null )
                {
                    return null; 
                }
                return _elements.introPanelViewElements as EFMatUFOTaskIntroPanelViewElements; 
            } 
        }

        protected override bool DoPresent()
        {
            Debug.Log("[EFmatUFOTaskIntroView] DoPresent\n");
            // Assumes Elements is an EFmatUFOTaskIntroViewElements; otherwise the cast yields null
            // and this line throws.
            _elements.container.gameObject.SetActive(true);
            ShowIntroPanel();
            return false;
        }

        protected override bool DoDismiss()
        {
            _elements.container.gameObject.SetActive(false);
            ShowIntroPanel(false);
            _introPanel?.contentContainer.gameObject.SetActive(false);
            return false;
        }

        // -- additional methods -- 
        protected virtual void ShowIntroPanel(bool show=true)
        {
            if( _introPanel == null)
            {
                return;
            }
            _introPanel.container.gameObject.SetActive(show);
            _introPanel.contentContainer.gameObject.SetActive(show);
        }

        public virtual void SetButtonLabel(string label)
        {
            if( _introPanel == null)
            {
                return;
            }
            _introPanel.buttonLabel.text = label;            
        }

        public virtual void SetMessage(string message)
        {
            if( _introPanel == null)
            {
                return;
            }
            _introPanel.message.text = message;              
        }

        public virtual void PlaySequenceWithId(string sequenceId, Action sequenceDone)
        {
            // Only one callback is held at a time. It is stored before the lookup because a
            // missing sequence completes synchronously through the same path.
            _sequenceDone = sequenceDone;
            TKeyframeSequence sequence = SequenceWithId(sequenceId);
            if (sequence == null)
            {
                PlaySequenceWithIdDone(null);
                return;
            }
            sequence.Play(PlaySequenceWithIdDone);           
        }

        protected TKeyframeSequence SequenceWithId(string sequenceId)
        {
            if (_elements.sequences == null)
            {
                return null;
            }
            TKeyframeSequence sequence = null;
            for (int i = 0; i < _elements.sequences.Count; i++)
            {
                // Linear scan with ordinal string equality; the first sequence with a matching id
                // wins.
                if (_elements.sequences[i].id == sequenceId)
                {
                    sequence = _elements.sequences[i];
                    break;
                }
            }
            return sequence;
        }

        void PlaySequenceWithIdDone(TKeyframeSequence sequence)
        {
            // The callback is taken and cleared before it runs, so it fires once and later
            // completions find nothing to call.
            Action done = _sequenceDone;
            _sequenceDone = null;
            if (done == null)
            {
                return;
            }
            done();
        }

        // Listeners 
        protected override void AddListeners()
        {
            if (_introPanel == null)
            {
                return;
            }
            // Clearing first keeps repeated AddListeners calls from attaching the tap handler more
            // than once.
            RemoveListeners();
            _introPanel.button.onClick.AddListener(() => TappedButton(index: 0));
        }

        protected override void RemoveListeners()
        {
            if (_introPanel == null)
            {
                return;
            }            
            // Removes every listener added from code on this button, not only the one added in
            // AddListeners.
            _introPanel.button.onClick.RemoveAllListeners();
        }

        // -- protected methods --
        protected virtual void TappedButton(int index)
        {
            Debug.Log("[EFmatUFOTaskIntroView] TappedButton\n");
            // The index argument is not used; any tap raises the same view event.
            ViewEventHandler?.Invoke(this);
        }
    }
}
