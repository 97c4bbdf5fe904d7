/*
 * Intro-dialog frame where the user picks a gender from three buttons. Each button maps to one of
 * the User gender constants. The choice is validated, saved locally, and the sequence moves on.
 * All buttons are disabled during the save, so a second tap cannot start another submit.
 */
using System.Collections;
using JetBrains.Annotations;
using LANRATIX.ACE.Core.Models;
using LANRATIX.ACE.UI;
using LANRATIX.ACE.Users;
using UnityEngine;

namespace LANRATIX.ACE.Introduction
{
    public class GenderFormSeqFrame : SequenceFrameForm
    {
        private UIButton[] _buttons;
        
        protected override void Awake()
        {
            base.Awake();
            dialogSequence.GoNext();
            _buttons = GetComponentsInChildren<UIButton>();
        }

        [UsedImplicitly]
        public void SubmitMale()
        {
            StartCoroutine(_Submit(User.GenderMale));
        }

        [UsedImplicitly]
        public void SubmitFemale()
        {
            StartCoroutine(_Submit(User.GenderFemale));
        }

        [UsedImplicitly]
        public void SubmitOther()
        {
            StartCoroutine(_Submit(User.GenderOther));
        }

        private IEnumerator _Submit(string gender)
        {
            foreach (var btn in _buttons)
            {
                btn.IsEnabled = false;
            }

            var user = context.CurrentUser;
            user.Gender = gender;
            DebugX.LogFormat("Set user as {0}", gender);
            try
            {
                user.ValidateGender();
            }
            catch (ModelInstanceValidationException e)
            {
                // An invalid gender re-enables the buttons so the user can choose again. Other
                // validation errors are rethrown.
                if (e.GetErrorCode() != (int)User.ValidationErrors.InvalidGender) throw;
                foreach (var btn in _buttons)
                {
                    btn.IsEnabled = true;
                }
                yield break;
            }
            yield return StartCoroutine(user.Save(true)); // Save offline

            foreach (var btn in _buttons)
            {
                btn.IsEnabled = true;
            }

            // Advances only after the save has finished.
            dialogSequence.GoNext();
        }
    }
}
