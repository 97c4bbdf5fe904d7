/*
 * Drives the addition equation shown on screen each trial: left number, plus, right number, equals
 * and answer, along with two moving copies used for animation. The equation view builds its number
 * subviews from scene elements in PreparePresent. On present it either fills the first values at
 * once or hands the current cue to the sequence object, and it finishes presentation only when
 * that animation calls back. The sequence object chains DOTween tweens: the right number slides
 * left while the plus dips and returns, and then the new cue drops into the right slot.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatPasat
{
    public class EFMatPasatStimulusEquationView : TaskPattern.GeneralTaskView
    {
        /// <summary>
        /// Elements and Config are cast with as, so they read as null if objects of other types
        /// were set.
        /// </summary>
        private EFMatPasatStimulusEquationViewElements _elements {
            get { return Elements as EFMatPasatStimulusEquationViewElements; }
        }
        private EFMatPasatStimulusEquationViewConfig _config {
            get { return Config as EFMatPasatStimulusEquationViewConfig; }
        }

        public EFMatPasatEquationSequence EquationSequence { get; private set; }

        /// <summary>
        /// The subviews must exist before DoPresent runs, because it reads EquationSequence.
        /// </summary>
        protected override void PreparePresent()
        {
            CreateSubviews();
        }

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);

            // The first run shows static values and returns false, so presentation ends at once.
            // Later runs animate and end through EquationAnimationDone.
            if (IsFirstRun) {
                ShowValues();
                return false;
            }

            ShowEquationAnimation();
            
            // return true = I'll be done when I say I'm done
            // return false = present will finish immediately
            return true;
        }

        /// <summary>
        /// A negative previous cue number marks the first trial, which has no earlier number to
        /// add.
        /// </summary>
        private bool IsFirstRun {
            get { return _config.itemConfig.previousCueNumber < 0; }
        }

        private void ShowValues()
        {
            // On the first run the left slot shows "0"; on other runs it shows the previous cue.
            var numLeft = IsFirstRun ? "0" : _config.itemConfig.previousCueNumber.ToString();
            
            EquationSequence.numberLeft.SetLabelText(numLeft);
            EquationSequence.numberRight.SetLabelText(_config.itemConfig.currentCueNumber.ToString());
        }

        private void ShowEquationAnimation()
        {
            // PlaySequence calls EquationAnimationDone after the new number finishes dropping, and
            // that call ends presentation.
            EquationSequence.PlaySequence(_config.itemConfig.currentCueNumber, EquationAnimationDone);
        }

        private void EquationAnimationDone()
        {
            PresentDone();
        }

        /// <summary>
        /// A slot is created only if it is missing, so repeated PreparePresent calls reuse the
        /// existing views. The slot cover is reassigned every time. The drop and slide copies share
        /// sequence index 0 with the left number.
        /// </summary>
        private void CreateSubviews()
        {
            if (EquationSequence == null) {
                EquationSequence = new EFMatPasatEquationSequence();
            }

            if (EquationSequence.numberLeft == null) {
                EquationSequence.numberLeft = CreateNumberView(0, "", _elements.numberLeft);
            }
            
            if (EquationSequence.operatorPlus  == null) {
                EquationSequence.operatorPlus = CreateNumberView(1, "+", _elements.operatorPlus);
            }
            
            if (EquationSequence.numberRight == null) {
                EquationSequence.numberRight = CreateNumberView(2, "", _elements.numberRight);
            }
            
            if (EquationSequence.operatorEquals == null) {
                EquationSequence.operatorEquals = CreateNumberView(3, "=", _elements.operatorEquals);
            }
            
            if (EquationSequence.numberAnswer == null) {
                EquationSequence.numberAnswer = CreateNumberView(4, "", _elements.numberAnswer);
            }
            
            if (EquationSequence.numberDrop == null) {
                EquationSequence.numberDrop = CreateNumberView(0, "", _elements.numberDrop);
            }
            
            if (EquationSequence.numberSlide == null) {
                EquationSequence.numberSlide = CreateNumberView(0, "", _elements.numberSlide);
            }

            EquationSequence.meteorite = _elements.slotCover;
        }

        /// <summary>
        /// Elements are set before the config. The labelText value goes only into the config; the
        /// visible label is set later through SetLabelText.
        /// </summary>
        private EFMatPasatStimulusNumberItemView CreateNumberView(int sequenceIndex, string labelText, EFMatPasatStimulusNumberItemViewElements viewElements)
        {
            EFMatPasatStimulusNumberItemView view = new EFMatPasatStimulusNumberItemView();
            view.SetElements(viewElements);
            
            view.SetConfig(new EFMatPasatStimulusNumberItemViewConfig() {
                sequenceIndex = sequenceIndex,
                labelText = labelText
            });

            return view;
        }
    }
    
    public class EFMatPasatStimulusEquationViewConfig : TaskPattern.ITaskViewConfig
    {
        public EFMatPasatItemConfig itemConfig;
    }

    public class EFMatPasatStimulusEquationViewElements : MonoBehaviour, TaskPattern.ITaskViewElements
    {
        public Transform container;

        public EFMatPasatStimulusNumberItemViewElements numberLeft;
        public EFMatPasatStimulusNumberItemViewElements operatorPlus;
        public EFMatPasatStimulusNumberItemViewElements numberRight;
        public EFMatPasatStimulusNumberItemViewElements operatorEquals;
        public EFMatPasatStimulusNumberItemViewElements numberAnswer;
        public EFMatPasatStimulusNumberItemViewElements numberDrop;
        public EFMatPasatStimulusNumberItemViewElements numberSlide;
        
        public EFMatPasatStimulusSlotCoverViewElements slotCover;
    }

    public class EFMatPasatStimulusSlotCoverViewElements : MonoBehaviour, TaskPattern.ITaskViewElements {

        public Transform container;
        public Transform coverObject;
    }

    public class EFMatPasatStimulusNumberItemView : TaskPattern.GeneralTaskView
    {
        /// <summary>
        /// Exposes the elements' container, so the sequence's tweens and position reads act on the
        /// container.
        /// </summary>
        public Transform transform {
            get { return _elements.container; }
        }
        
        private EFMatPasatStimulusNumberItemViewElements _elements {
            get { return Elements as EFMatPasatStimulusNumberItemViewElements; }
        }
        
        private EFMatPasatStimulusNumberItemViewConfig _config {
            get { return Config as EFMatPasatStimulusNumberItemViewConfig; }
        }

        public void SetLabelText(string label)
        {
            _elements.label.text = label;
        }

        public string GetLabelText()
        {
            return _elements.label.text;
        }

        public void Show()
        {
            _elements.container.gameObject.SetActive(true);
        }

        public void Hide()
        {
            _elements.container.gameObject.SetActive(false);
        }
    }
    
    public class EFMatPasatStimulusNumberItemViewConfig : TaskPattern.ITaskViewConfig
    {
        public int sequenceIndex;
        public string labelText;
    }

    public class EFMatPasatStimulusNumberItemViewElements : MonoBehaviour, TaskPattern.ITaskViewElements
    {
        public Transform container;
        public TMP_Text label;
        public Image platform;
    }

    /// <summary>
    /// A plain object, not a MonoBehaviour, that owns the animation state for one equation. Each
    /// callback field holds one pending action, so starting a new sequence before the previous one
    /// finishes replaces it.
    /// </summary>
    public class EFMatPasatEquationSequence
    {
        public EFMatPasatStimulusNumberItemView numberLeft;
        public EFMatPasatStimulusNumberItemView operatorPlus;
        public EFMatPasatStimulusNumberItemView numberRight;
        public EFMatPasatStimulusNumberItemView operatorEquals;
        public EFMatPasatStimulusNumberItemView numberAnswer;
        public EFMatPasatStimulusNumberItemView numberDrop;
        public EFMatPasatStimulusNumberItemView numberSlide;

        public EFMatPasatStimulusSlotCoverViewElements meteorite;
        private Transform MeteoriteTransform => meteorite.container;


        private Action _sequenceDone;
        
        /// <summary>
        /// Order matters here. The plus sign's home position must be captured before StartSlide,
        /// because MovePlusOutOfTheWay measures from it. The slide lasts 0.7 halved to 0.35, and
        /// then the drop runs for 0.5.
        /// </summary>
        public void PlaySequence(int nextNum, Action sequenceDone)
        {
            _sequenceDone = sequenceDone;

            _plusHome = operatorPlus.transform.localPosition;
            numberLeft.SetLabelText("");

            _nextNum = nextNum;
            StartSlide(0.7f, SequentialSlideDone);
        }

        private int _nextNum;
        private Vector3 _plusHome;

        /// <summary>
        /// Second stage: drops the stored next number. The sequence callback then fires from
        /// DropDone.
        /// </summary>
        private void SequentialSlideDone()
        {
            StartDrop(_nextNum, 0.5f, null);
        }

        /// <summary>
        /// Shows the cover and places it 4 units above the left slot, keeping that slot's x and z.
        /// </summary>
        public void MoveMeteoriteOffscreen(bool immediately)
        {
            ShowMeteorite(true);
            MeteoriteTransform.localPosition = new Vector3(
                numberLeft.transform.localPosition.x,
                numberLeft.transform.localPosition.y + 4,
                numberLeft.transform.localPosition.z);
        }

        /// <summary>
        /// Tweens the cover down onto the left slot over 0.33 with an ease-out. Nothing waits for
        /// the tween to complete.
        /// </summary>
        public void DropMeteorite()
        {
            ShowMeteorite(true);
            MeteoriteTransform.DOLocalMove(new Vector3(
                numberLeft.transform.localPosition.x,
                numberLeft.transform.localPosition.y,
                numberLeft.transform.localPosition.z), 0.33f).SetEase(Ease.OutQuad);
        }


        private Action _dropDone;
        /// <summary>
        /// The drop copy starts 2 units above the right slot, keeping its own x and z, and falls to
        /// the right slot's y. For example, a right slot at y 1 means a fall from 3 to 1.
        /// </summary>
        public void StartDrop(int nextNum, float duration, Action dropDone = null)
        {
            _dropDone = dropDone;
            var numDrop = numberDrop;
            numDrop.Show();
            numDrop.SetLabelText(nextNum.ToString());
            numDrop.transform.localPosition = new Vector3(numDrop.transform.localPosition.x,
                numberRight.transform.localPosition.y + 2,
                numDrop.transform.localPosition.z);
            
            var fallTween = numDrop.transform.DOLocalMoveY(numberRight.transform.localPosition.y, duration).SetEase(Ease.InOutQuad);
            fallTween.OnComplete(DropDone);
        }
        
        
        
        private Action _slideDone;
        /// <summary>
        /// The duration is halved before use, and the plus dip gets half of that in each direction.
        /// For example, 0.7 gives a 0.35 slide, with a 0.175 dip down and 0.175 back. The slide
        /// copy takes the right slot's label and position, and the right slot is emptied, so the
        /// number appears to move.
        /// </summary>
        public void StartSlide(float duration, Action slideDone = null)
        {
            _slideDone = slideDone;
            
            duration *= 0.5f;

            MovePlusOutOfTheWay(duration / 2);

            var numSlide = numberSlide;
            numSlide.Show();
            numSlide.transform.localPosition = numberRight.transform.localPosition;
            numSlide.SetLabelText(numberRight.GetLabelText());

            numberRight.SetLabelText("");
            
            var slideTween = numSlide.transform.DOLocalMoveX(numberLeft.transform.localPosition.x, duration).SetEase(Ease.InOutQuad);
            slideTween.OnComplete(SlideDone);
        }

        private void MovePlusOutOfTheWay(float duration = 0.5f)
        {
            // Drops 0.6 below the recorded home y, then chains the return using the same duration.
            operatorPlus.transform.DOLocalMoveY(_plusHome.y - 0.6f, duration).SetEase(Ease.InOutQuad).OnComplete(() =>
            {
                MovePlusBackHome(duration);
            });
        }

        private void MovePlusBackHome(float duration = 0.5f)
        {
            operatorPlus.transform.DOLocalMoveY(_plusHome.y, duration).SetEase(Ease.InOutQuad);
        }

        /// <summary>
        /// The left slot takes the slid value before the copy is hidden, so the number stays
        /// visible throughout.
        /// </summary>
        private void SlideDone()
        {
            numberLeft.SetLabelText(numberSlide.GetLabelText());
            numberSlide.transform.gameObject.SetActive(false);
            
            _slideDone?.Invoke();
        }

        /// <summary>
        /// The drop callback runs before the sequence-wide callback. The plus object is set active
        /// again here.
        /// </summary>
        private void DropDone()
        {
            numberRight.SetLabelText(numberDrop.GetLabelText());

            numberDrop.transform.gameObject.SetActive(false);
            operatorPlus.transform.gameObject.SetActive(true);
            
            _dropDone?.Invoke();
            
            _sequenceDone?.Invoke();
        }

        private void ShowMeteorite(bool show)
        {
            meteorite.container.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// A sprite stimulus view: presenting assigns the configured sprite and finishes immediately.
    /// </summary>
    public class EFMatPasatStimulusItemView : TaskPattern.GeneralTaskView
    {
        private EFMatPasatStimulusItemViewElements _elements {
            get { return Elements as EFMatPasatStimulusItemViewElements; }
        }

        private EFMatPasatStimulusItemViewConfig _config {
            get { return Config as EFMatPasatStimulusItemViewConfig; }
        }

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            _elements.image.sprite = _config.sprite;
            return false;
        }

        /// <summary>
        /// Toggles visibility without changing the sprite.
        /// </summary>
        public void Show(bool show)
        {
            _elements.container.gameObject.SetActive(show);
        }
    }

    public class EFMatPasatStimulusItemViewConfig : TaskPattern.ITaskViewConfig
    {
        public Sprite sprite;
    }

    public class EFMatPasatStimulusItemViewElements : MonoBehaviour, TaskPattern.ITaskViewElements
    {
        public Transform container;
        public Image image;
    }
}
