/*
 * Demonstration view of the summing task's answer buttons. ShowStims1 builds one response item
 * view per button element, numbered upward from 6. SelectResponse flashes the chosen button green
 * for half a second, then calls the caller back. The pending callback lives in a single field, so
 * a second SelectResponse before the flash ends replaces the first callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using EFMat;
using TaskPattern;

namespace EFMatPasat {
    public class EFMatPasatMockTrialView : EFMat.EFMatMockTrialView {
        private List<EFMatPasatResponseItemViewElements> _responseElements;
        private List<EFMatPasatResponseItemView> _responseItemViews;
        private System.Action _selectResponseDone;


        private EFMatPasatMockTrialViewElements _elements {
            get { return Elements as EFMatPasatMockTrialViewElements; }
        }

        protected override bool DoPresent() {
            Debug.Log(string.Format("[EFMatPasatMockTrialView] DoPresent - {0}\n", Elements));
            base.DoPresent();
            ShowDefaultTrial();

            return false;
        }
        protected override void AddListeners() {
            if (ContinueButton == null) return;

            // Removing first keeps repeated AddListeners calls from attaching TappedContinue more
            // than once.
            RemoveListeners();
            ContinueButton.onClick.AddListener(TappedContinue);
        }

        public override void ShowDefaultTrial() {
        }

        public void ShowStims1() {
            CreateItemViews();
        }


        public void SelectResponse(int itemIdex, System.Action done) {
            _selectResponseDone = done;
            // itemIdex indexes the views built by ShowStims1, so that method must have run first.
            _responseItemViews[itemIdex].PresentFeedback(Color.green, 0.5f, PresentResponseFeedbackDone);
        }


        private void PresentResponseFeedbackDone(ITaskView sender) {
            SelectResponseDone();
        }


        private void SelectResponseDone() {
            // The callback is cleared before it runs, so it fires once even if it starts another
            // selection.
            System.Action action = _selectResponseDone;
            _selectResponseDone = null;

            if (action == null) return;
            action();
        }


        private void CreateItemViews() {
            // The views are built once; later calls keep the existing views and their numbers.
            if (_responseItemViews != null) return;

            int num = 6;

            _responseItemViews = new List<EFMatPasatResponseItemView>();
            for (int i = 0; i < _elements.responseViewElements.buttons.Count; i++) {
                EFMatPasatResponseItemView responseItemView = new EFMatPasatResponseItemView();
                responseItemView.SetElements(_elements.responseViewElements.buttons[i]);
                responseItemView.SetConfig(new EFMatPasatResponseItemViewConfig() {
                    isActive = true,
                    num = num
                });
                // Labels run 6, 7, 8 and so on in button order; four buttons give 6 to 9.
                num += 1;

                _responseItemViews.Add(responseItemView);
                responseItemView.Present(null);
            }
        }
    }
}
