/*
 * Shows a serialized list of conclusion slides one at a time. Awake closes every slide and, the
 * first time the base tweener finishes, sets the index to -1 and calls GoNext so slide 0 opens.
 * GoNext closes the current slide, skips null entries, opens the next and gives its next button a
 * one-shot click handler that calls GoNext again. A slide reporting IsEmpty is skipped at once by
 * executing that button's click delegates. Past the last slide it just returns.
 */
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.Conclusion
{
    public class ConclusionSlidesCtrl : BaseComponent
    {
        [SerializeField] private GameObject[] _slides;
        [SerializeField] private UITweener _baseTweener;

        private int current;

        protected override void Awake()
        {
            base.Awake();
            foreach(var slide in _slides)
            {
                slide.GetComponent<IConclusionSlide>().Close();
            }

            EventDelegate eventDelegate = null;
            eventDelegate = EventDelegate.Add(_baseTweener.onFinished, () =>
            {
                current = -1;
                GoNext();
                // Clearing the delegate after its first run keeps later finishes of the base
                // tweener from restarting the slides.
                eventDelegate.Clear();
            });
        }

        public void GoNext()
        {
            if(current >= 0)
                _slides[current].GetComponent<IConclusionSlide>().Close();

            do
            {
                current++;
                if(current >= _slides.Length)
                    return;
            }
            while(_slides[current] == null);

            _slides[current].GetComponent<IConclusionSlide>().Open();
            var nextBtn = _slides[current].GetComponent<IConclusionSlide>().GetNextBtn();
            if(nextBtn == null)
                return;

            EventDelegate eventDelegate = null;
            eventDelegate = EventDelegate.Add(nextBtn.onClick, () =>
            {
                GoNext();
                eventDelegate.Clear();
            });

            if(_slides[current].GetComponent<IConclusionSlide>().IsEmpty())
            {
                // Runs the handler just added, so an empty slide advances immediately; with
                // several empty slides in a row this recurses once per slide.
                EventDelegate.Execute(nextBtn.onClick);
            }
        }
    }
}
