/*
 * Intro-dialog frame that records whether the user is left- or right-handed. It saves the choice
 * locally and to the server, passes the user data to analytics, and moves the sequence on.
 */
using System.Collections;
using JetBrains.Annotations;
using LANRATIX.ACE.Analytics;
using LANRATIX.ACE.UI;
using UnityEngine;

namespace LANRATIX.ACE.Introduction
{
    public class HandednessFormSeqFrame : SequenceFrameForm
    {
        private UIButton[] _buttons;
        
        protected override void Awake()
        {
            base.Awake();
            _buttons = GetComponentsInChildren<UIButton>();
        }

        [UsedImplicitly]
        public void SubmitRight()
        {
            StartCoroutine(_Submit(false));
        }

        [UsedImplicitly]
        public void SubmitLeft()
        {
            StartCoroutine(_Submit(true));
        }

        private IEnumerator _Submit(bool isLeftHanded)
        {
            foreach (var btn in _buttons)
            {
                btn.IsEnabled = false;
            }

            var user = context.CurrentUser;
            user.IsLeftHanded = isLeftHanded;
            yield return StartCoroutine(user.Save(true)); // Save offline
            // The local save is awaited, but the server save runs in the background, so the dialog
            // never waits on the network.
            StartCoroutine(user.SaveToServer(context.FbBasePath));
            
            // Tracking
            AnalyticsManager.Get().SetUserData(user);
            
            foreach (var btn in _buttons)
            {
                btn.IsEnabled = true;
            }

            dialogSequence.GoNext();

            // On handheld devices the following frame is skipped as well, and the "Screen"
            // preference is stored as "True".
            if (SystemInfo.deviceType == DeviceType.Handheld)
            {
                dialogSequence.GoNext();
                PlayerPrefs.SetString("Screen", true.ToString());
            } 
        }
    }
}
