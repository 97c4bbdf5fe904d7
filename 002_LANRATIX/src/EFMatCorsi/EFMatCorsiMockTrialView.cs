/*
 * Animates the Corsi tutorial board for the tutorial activity view. ShowStims1 must run first: it
 * builds one item view per stimulus slot with a shared sprite, activates the response labels and
 * clears them. ShowStim, HideStim and SelectStim then slide single items and report completion
 * through their callbacks. The distractor methods swap the task container for a distractor panel,
 * and hiding the panel brings the task container back.
 */
using System;
using System.Collections.Generic;
using EFMat;

namespace EFMatCorsi
{
	public class EFMatCorsiMockTrialView : EFMatMockTrialView 
	{
		float _darkenAmount = 0.65f;
		private List<EFMatCorsiStimulusItemView> _itemViews;
		private List<EFMatCorsiResponseItemViewElements> _responseElements;
		
		/// <summary>
		/// Index of the last item ShowStim raised; SlideBackDown lowers this one.
		/// </summary>
		private int _showingIndex;

		private EFMatCorsiMockTrialViewElements _elements
		{
			get { return Elements as EFMatCorsiMockTrialViewElements; }
		}

		protected override bool DoPresent() 
		{
			UnityEngine.Debug.Log(string.Format("[EFMatCorsiMockTrialView] DoPresent - {0}\n", Elements));	
			return base.DoPresent ();
		}

		/// <summary>
		/// Removes listeners before adding, so repeated calls never attach TappedContinue twice.
		/// Does nothing when there is no continue button.
		/// </summary>
		protected override void AddListeners()
		{
			if (ContinueButton == null) {
				return;
			}
			RemoveListeners ();
			ContinueButton.onClick.AddListener (TappedContinue);
		}
		
		/// <summary>
		/// Uses the sprite at index 1 of the stimulus set for every item. Item and response views
		/// are built on the first call and reused after that, and every call clears the labels.
		/// </summary>
		public void ShowStims1() {
			var itemSprite = _elements.stimulusSet.GetSprite(1) as EFMatCorsiStimulusSetItemSprite;
			CreateItemViews(itemSprite.sprite);
			CreateResponseViews();
			ResetStims();
		}
		
		void SequenceEventDone() {
		}
		
		public void ResetPresses () {			
		}

		/// <summary>
		/// Hides the task container while the distractor shows. The stimulus uses the A image, the
		/// left response uses the other image and the right response uses A.
		/// </summary>
		public void ShowDistractor1(bool show) {
			if (_elements.distractorViewElements == null) {
				return;
			}
			ShowStims (!show);
			ShowDistractor (show, true, false, true);

		}
		
		/// <summary>
		/// Same as ShowDistractor1 with the choices inverted: the stimulus and right response use
		/// the non-A image, the left uses A. Passing false restores the task container.
		/// </summary>
		public void ShowDistractor2(bool show) {
			if (_elements.distractorViewElements == null) {
				return;
			}
			ShowStims (!show);
			ShowDistractor (show, false, true, false);
		}

		/// <summary>
		/// The panel's container follows show. Hiding stops after deactivating it, leaving inner
		/// elements as they were. Showing stops early if the stimulus or response elements are not
		/// the Corsi distractor types. Sprite index 0 is used for the stimulus and 1 for both
		/// responses.
		/// </summary>
		private void ShowDistractor(bool show, bool useA, bool leftA, bool rightA) {
			_elements.distractorViewElements.container.gameObject.SetActive (show);
			if (!show) {
				return;
			}
			var stimElements = DistractorStimulusViewElements ();
			if (stimElements == null) {
				return;
			}
			stimElements.container.gameObject.SetActive (true);
			stimElements.image.sprite = DistractorSprite (useA, 0);

			var respElements = DistractorResponseViewElements ();
			if (respElements == null) {
				return;
			}
			respElements.container.gameObject.SetActive (true);
			respElements.responseA.container.gameObject.SetActive (true);
			respElements.responseA.image.sprite = DistractorSprite (leftA, 1);
			respElements.responseB.container.gameObject.SetActive (true);
			respElements.responseB.image.sprite = DistractorSprite (rightA, 1);
		}

		/// <summary>
		/// Returns null when there is no distractor set or the item is not a congruency sprite,
		/// which leaves the image with no sprite.
		/// </summary>
		private UnityEngine.Sprite DistractorSprite(bool useA, int spriteIndex) {
			if (_elements.distractorStimulusSet == null) {
				return null;
			}
			EFMatCongruencyStimulusSetItemSprite item = _elements.distractorStimulusSet.GetImage(useA, spriteIndex) as EFMatCongruencyStimulusSetItemSprite;
			return item?.sprite;
		}

		private EFMatCorsiDistractor.EFMatCorsiDistractorStimulusViewElements DistractorStimulusViewElements() {
			var elements = _elements.distractorViewElements.stimulusViewElements as EFMatCorsiDistractor.EFMatCorsiDistractorStimulusViewElements;
			return elements;
		}

		private EFMatCorsiDistractor.EFMatCorsiDistractorResponseViewElements DistractorResponseViewElements() {
			var elements = _elements.distractorViewElements.responseViewElements as EFMatCorsiDistractor.EFMatCorsiDistractorResponseViewElements;
			return elements;
		}

		private void ShowStims(bool show) {
			_elements.taskContainer.gameObject.SetActive (show);
		}
		
		/// <summary>
		/// Records the index for SlideBackDown, makes the item visible and slides it up over 0.5 s
		/// before calling done.
		/// </summary>
		public void ShowStim(int itemIndex, Action done) {
			_showingIndex = itemIndex;
			_itemViews [itemIndex].Show (true);
			_itemViews [itemIndex].SlideUpAndStayUp (0.5f, done);
		}

		public void HideStim(int itemIndex, Action done) {
			_itemViews [itemIndex].SlideDownAndStayDown (0.5f, done);
		}

		/// <summary>
		/// Writes num on the matching response label and lowers the item in 0.25 s, half the time
		/// HideStim uses.
		/// </summary>
		public void SelectStim(int itemIdex, int num, Action done) {
			_responseElements [itemIdex].label.text = num.ToString ();
			_itemViews [itemIdex].SlideDownAndStayDown (0.25f, done);
		}

		public void ResetStims() {
			foreach (EFMatCorsiResponseItemViewElements element in _responseElements) {
				element.label.text = "";
			}
		}

		/// <summary>
		/// Lowers the last raised item; the callback it passes is the empty local
		/// SequenceEventDone.
		/// </summary>
		void SlideBackDown () {
			_itemViews [_showingIndex].SlideDownAndStayDown (0.5f, SequenceEventDone);
		}

		/// <summary>
		/// One item view per stimulus slot, all sharing the given sprite, with a 1 s cue, a 0.5 s
		/// slide up and a 1 s slide down. Each is presented with no completion callback.
		/// </summary>
		private void CreateItemViews (UnityEngine.Sprite sprite) {
			if (_itemViews != null) {
				return;
			}
			_itemViews = new List<EFMatCorsiStimulusItemView> ();
			for (int i = 0; i < _elements.stimulusViewElements.stims.Count; i++) {
				EFMatCorsiStimulusItemView stim = new EFMatCorsiStimulusItemView ();
				stim.SetElements (_elements.stimulusViewElements.stims [i]);
				EFMatCorsiStimulusItemViewConfig config = new EFMatCorsiStimulusItemViewConfig {
					sprite = sprite,
					cueTime = 1f,
					slideUpDuration = 0.5f,
					slideDownDuration = 1f
				};
				stim.SetConfig (config);
				_itemViews.Add (stim);
				stim.Present (null);
			}
		}

		/// <summary>
		/// Keeps the scene's response label elements in order and activates each container, so the
		/// indexes used by SelectStim match the stimulus slots.
		/// </summary>
		private void CreateResponseViews () {
			if (_responseElements != null) {
				return;
			}
			_responseElements = new List<EFMatCorsiResponseItemViewElements> ();
			for (int i = 0; i < _elements.responseViewElements.items.Count; i++) {
				var element = _elements.responseViewElements.items [i];
				_responseElements.Add (element);
				element.container.gameObject.SetActive (true);
			}
		}

		/// <summary>
		/// Requires CreateItemViews to have run, since it iterates _itemViews.
		/// </summary>
		private void ShowItemViews(bool show) {
			foreach (EFMatCorsiStimulusItemView itemView in _itemViews) {
				itemView.Show (show);
			}
		}
	}
}
