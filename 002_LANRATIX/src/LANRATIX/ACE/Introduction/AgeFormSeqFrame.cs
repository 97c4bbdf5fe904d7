/*
 * Form frame in the intro dialog that reads the user's age, validates it, saves it locally and
 * moves to the next frame. The submit button is disabled while this runs and is re-enabled on
 * every outcome.
 */
using System.Collections;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using LANRATIX.ACE.Core.Models;
using LANRATIX.ACE.UI;
using LANRATIX.ACE.Users;
using UnityEngine;

namespace LANRATIX.ACE.Introduction
{
    public class AgeFormSeqFrame : SequenceFrameForm
    {
        private InputHelperComp _ageInput;

        protected override void Awake()
        {
            base.Awake();
            _ageInput = GetComponentInChildren<InputHelperComp>();
        }

        [UsedImplicitly]
        public void Submit(UIButton button)
        {
            StartCoroutine(_Submit(button));
        }

        private IEnumerator _Submit(UIButton button)
        {
            button.IsEnabled = false;
            string value = _ageInput.Value;
            int result;
            // Every non-digit is dropped, so "12 years" becomes 12 and "1a2" also becomes 12.
            // Input with no digits fails to parse and shows the format error.
            var numericOnly = string.Join("", Regex.Split(value, @"[^\d]"));
            if (int.TryParse(numericOnly, out result))
            {
                var user = context.CurrentUser;
                user.Age = result;
                try
                {
                    user.ValidateAge();
                }
                catch (ModelInstanceValidationException e)
                {
                    // Only invalid-age errors are shown in the form; any other validation error is
                    // rethrown.
                    if (e.GetErrorCode() != (int)User.ValidationErrors.InvalidAge) throw;
                    _ageInput.SetError("Intro_ErrorAgeFormat");
                    button.IsEnabled = true;
                    yield break;
                }

                // The sequence advances only after this save completes.
                yield return StartCoroutine(user.Save(true)); // Save offline

                button.IsEnabled = true;
                dialogSequence.GoNext();
            }
            else
            {
                _ageInput.SetError("Intro_ErrorAgeFormat");
                button.IsEnabled = true;
            }
        }
    }
}
