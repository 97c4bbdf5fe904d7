/*
 * Activity view that, besides its base content, runs an info panel, an optional speech bubble and
 * a mock trial view supplied from outside. PreparePresent creates or reuses the info and bubble
 * views and reapplies their config and elements. DoPresent presents all three and points both the
 * info panel and the mock trial at OnMockTrialDone. Either completion plays the out transition,
 * and when it finishes the mock trial is dismissed and the view reports done. Helpers turn
 * keyframe event names such as nfo-on-text into bubble show and message calls.
 */
using System;
using ZENTANOR;
using TMPro;
using UnityEngine;

namespace EFMat{
    public class MockTrialActivityView : EFMatTroActivityView, ITKeyframeSequenceEventDelegate{
		protected EFMatMockTrialView MockTrialView{get;private set;}
        protected TKeyframeSequenceEventNode _eventNode;
        protected Action<TKeyframeSequenceEventNode> _eventHandled;

		protected MockTrialActivityViewElements _elements => Elements as MockTrialActivityViewElements;
        protected MockTrialActivityViewConfig _config => Config as MockTrialActivityViewConfig;
		protected EFMatInfoView InfoView {get;set;}
        protected EFMatBubbleInfoView BubbleInfoView {get;private set;}
		protected override void PreparePresent () {
			CreateInfoView();
            CreateBubbleView();
		}

		protected override bool DoPresent () {
			bool done = base.DoPresent ();
			PresentInfoView();
            PresentBubbleView();
			PresentMockTrial();
			// Done actions are set after presenting, and both lead to OnMockTrialDone, so
			// whichever finishes first starts the out sequence.
			SetMockTrialDone();
			SetInfoDoneAction();
			return done;
		}

		/// <summary>
		/// Only the info and bubble views are dismissed here; the mock trial is dismissed in
		/// PlayOutDone.
		/// </summary>
		protected override bool DoDismiss () {
			DismissInfoView();
            DismissBubbleView();
			return base.DoDismiss();
		}

        protected void CreateBubbleView(){
            // The bubble is optional: without bubble elements no bubble view is created, and the
            // present and dismiss calls skip it.
            if(_elements == null){
                return;
            }
            if(_elements.bubbleInfoViewElements == null){
                return;
            }
            if(BubbleInfoView == null){
                BubbleInfoView = new EFMatBubbleInfoView();
            }
            BubbleInfoView.SetConfig(BubbleInfoViewConfig());
            BubbleInfoView.SetElements(_elements.bubbleInfoViewElements);
        }

        protected virtual EFMatBubbleInfoViewConfig BubbleInfoViewConfig(){
            return new EFMatBubbleInfoViewConfig();
        }

		protected void DismissBubbleView(){
			BubbleInfoView?.Dismiss();
		}

        protected void PresentBubbleView(){
			BubbleInfoView?.Present();
		}

		protected virtual void CreateInfoView(){
			if(InfoView == null){
				InfoView = new EFMatInfoView();
			}
			// Reads _config and _elements without null checks, so the view must have its matching
			// config and elements before presenting.
			InfoView.SetConfig(_config.infoViewConfig);
			InfoView.SetElements(_elements.infoViewElements);
		}

		protected virtual void PresentInfoView(){
			InfoView?.Present();
		}

		protected virtual void DismissInfoView(){
			InfoView?.Dismiss();
		}

		protected virtual void SetInfoDoneAction(){
			InfoView?.SetDoneAction(OnMockTrialDone);
		}

		protected virtual void PlayInfoOutSequence(){
            PlaySequenceWithId(_elements.transitionSequences, "info-out");
		}

        public MockTrialActivityView SetMockTrialView(EFMatMockTrialView mockTrialView){
            MockTrialView = mockTrialView;
            return this;
        }

		protected virtual void PresentMockTrial(){
			MockTrialView?.Present();
		}

		protected virtual void DismissMockTrial(){
			MockTrialView?.Dismiss();
		}

		protected virtual void SetMockTrialDone(){
			MockTrialView?.SetDoneAction(OnMockTrialDone);
		}

		protected virtual void OnMockTrialDone(){
			Continue();
		}

        protected override void Continue () {
            PlayOutSequence ();
        }

        protected override void PlayOutSequence () {
            PlaySequenceWithId (_elements.transitionSequences, "out", PlayOutDone);
        }

        private void PlayOutDone(){
            DismissMockTrial();
            ViewDone();
        }

        public virtual void SequenceEvent(TKeyframeSequence sequence, TKeyframeSequenceEventNode node,
            Action<TKeyframeSequenceEventNode> eventHandled){
            // The event is acknowledged at once; a subclass can override SequenceEventDone to
            // finish it later using the stored fields.
            _eventNode = node;
            _eventHandled = eventHandled;
            SequenceEventDone();
        }

        protected virtual void SequenceEventDone(){
            _eventHandled?.Invoke(_eventNode);
        }

        protected string[] SequenceEventParams(string eventName){
            // Splits on every hyphen: "nfo-on-a-b" gives four parts, so only "a" becomes the
            // message.
            return eventName.Split('-');
        }


        /// <summary>
        /// True only for at least two parts with "nfo" first; "nfo" alone gives one part and is
        /// rejected.
        /// </summary>
        protected bool IsNFOCmd(string[] eventParams){
            if(eventParams == null){
                return false;
            }
            if(eventParams.Length < 1){
                return false;
            }
            if(eventParams[0] != "nfo"){
                return false;
            }
            if(eventParams.Length < 2){
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns whether the name was an nfo command, not whether the bubble is shown: "nfo-off"
        /// returns true and hides the bubble.
        /// </summary>
        protected bool ShowNFOBubble(string eventName){
            bool cmd = false;
            string[] p = SequenceEventParams(eventName);
            if(!IsNFOCmd(p)){
                return cmd;
            }
            cmd = true;
            bool show = IsShowBubble(p);
            string mess = BubbleMessage(p);
            ShowBubble(show,mess);
            return cmd;
        }


        protected void ShowBubble(bool show, string message){
            if(BubbleInfoView == null){
                return;
            }
            // Hiding skips the message call, leaving the bubble's message untouched.
            if(show == false){
                BubbleInfoView.ShowBubble(show);
                return;
            }
            BubbleInfoView.ShowBubble(show);
            BubbleInfoView.ShowMessage(message);
        }

        protected string BubbleMessage(string[] eventParams){
            string msg = "";
            // A missing third part gives an empty string, which still passes through
            // BubbleMessageWithKey.
            if(eventParams.Length >= 3){
                msg = eventParams[2];
            }
            msg = BubbleMessageWithKey(msg);
            return msg;
        }

        /// <summary>
        /// Returns the text unchanged by default; a subclass can map event text to a display
        /// message here.
        /// </summary>
        protected virtual string BubbleMessageWithKey(string key){
            return key;
        }

        protected bool IsShowBubble(string[] eventParams){
            bool show = false;
            if(eventParams.Length >= 2){
                // Only the exact text "on" shows the bubble; any other second part, such as "On",
                // hides it.
                show = eventParams[1] == "on";
            }
            return show;
        }
   }
}
