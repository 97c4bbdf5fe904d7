/*
 * Mock trial view for the fluency tutorial. It builds a row of response buttons and flashes one of
 * them when the tutorial selects it. ShowStims1 creates the item views; SelectResponse then runs
 * green feedback on one of them and reports back through a stored callback once the feedback ends.
 */
using System;
using System.Collections.Generic;
using RALNOFEN.Audio;
using EFMat;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatFluency
{
    public class EFMatFluencyMockTrialView : EFMatMockTrialView 
    {
        public EFMatFluencyMockTrialView()
        {
        }

        private List<EFMatFluencyResponseItemViewElements> _responseElements;
        private List<EFMatFluencyResponseItemView> _responseItemViews;
        private Action _selectResponseDone;

        private EFMatFluencyMockTrialViewElements _elements => Elements as EFMatFluencyMockTrialViewElements;
        protected override bool DoPresent()
        {
            Debug.Log(string.Format("[EFMatFluencyMockTrialView] DoPresent - {0}\n", Elements));
            base.DoPresent();
            ShowDefaultTrial();
            return false;
        }
        protected override void AddListeners()
        {
            if (ContinueButton == null)
            {
                return;
            }
            // Listeners are cleared first so repeated AddListeners calls leave a single
            // TappedContinue handler.
            RemoveListeners();

            ContinueButton.onClick.AddListener(TappedContinue);
        }
        
        public override void ShowDefaultTrial()
        {
            Debug.Log("show default trial\n");
        }
        
        public void ShowStims1()
        {
            CreateItemViews();
        }
        
        /// <summary>
        /// Requires ShowStims1 to have run, since the item view list is created there. itemIdex
        /// indexes that list, and only the latest done callback is kept.
        /// </summary>
        public void SelectResponse(int itemIdex, Action done)
        {
            _selectResponseDone = done;
            _responseItemViews[itemIdex].PresentFeedback(Color.green, 0.5f, PresentResponseFeedbackDone);
        }
        
        private void PresentResponseFeedbackDone(ITaskView sender)
        {
            SelectResponseDone();
        }
        
        private void SelectResponseDone()
        {
            // The callback is cleared before it runs, so a callback that starts another selection
            // keeps its new callback.
            var done = _selectResponseDone;
            _selectResponseDone = null;
            done?.Invoke();
        }
        
        private void CreateItemViews()
        {
            // Item views are made once; later calls keep the existing ones.
            if (_responseItemViews != null)
            {
                return;
            }

            // Buttons are numbered consecutively from 6, so the first three buttons show 6, 7 and
            // 8.
            int numToStart = 6;
            _responseItemViews = new List<EFMatFluencyResponseItemView>();
            for (int i = 0; i < _elements.responseViewElements.numberButtons.Count; i++)
            {
                EFMatFluencyResponseItemView itemView = new EFMatFluencyResponseItemView();
                itemView.SetElements(_elements.responseViewElements.numberButtons[i]);
                itemView.SetConfig(new EFMatFluencyResponseItemViewConfig
                {
                    isActive = true,
                    num = numToStart
                });
                numToStart++;
                _responseItemViews.Add(itemView);
                itemView.Present();
            }
        }
    }
}
