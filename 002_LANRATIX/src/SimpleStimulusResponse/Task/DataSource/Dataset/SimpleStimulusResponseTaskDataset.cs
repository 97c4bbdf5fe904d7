/*
 * Serves trials one at a time at a difficulty chosen by an adaptive algorithm. The constructor
 * fills Trials through the virtual CreateTrials, groups the trials into lists by their difficulty
 * field, and gives each list its own clone of the config's index selector. The selector sets the
 * order of trials within that difficulty. NextTrial sends the previous result to the algorithm,
 * reads the new 1-based difficulty, and advances that level's enumerator to pick an index. An
 * exhausted enumerator is replaced with a fresh selector clone, so each level cycles without end
 * until the algorithm reports that it is finished.
 */
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.IndexSelector;

namespace SimpleStimulusResponse.Task.DataSource.Dataset
{
    public class SimpleStimulusResponseTaskDataset : TaskPattern.ITaskDataset
    {
        protected SimpleStimulusResponseTaskTrialEvaluator _evaluator;
        protected readonly SimpleStimulusResponseDatasetConfig _config;
        
        public List<SimpleStimulusResponseTaskDatasetItem> Trials { get; protected set; }
        protected List<List<SimpleStimulusResponseTaskDatasetItem>> TrialsByDifficulty;
        protected IAdaptiveDifficultyAlgorithm _trialAdaptiveDifficultyAlgorithm;
        protected List<IIndexSelector> _trialSelectorsByDifficulty;
        protected List<IEnumerator<int>> _selectorEnumeratorByDifficulty;
        /// <summary>
        /// Count is 0 when CreateTrials has not set Trials.
        /// </summary>
        public int Count
        {
            get
            {
                if (Trials == null)
                {
                    return 0;
                }

                return Trials.Count;
            }
        }
        public SimpleStimulusResponseTaskDataset(SimpleStimulusResponseDatasetConfig config)
        {
            _config = config;
            // CreateTrials runs from the base constructor, before any subclass constructor body.
            // An override can therefore use only _config, and it must set Trials, because the next
            // step reads Trials.Count.
            CreateTrials();
            DistributeTrialsByDifficulty();
            CreateIndexSelectors();
        }
        /// <summary>
        /// The evaluator is created on first access and reused after that.
        /// </summary>
        public SimpleStimulusResponseTaskTrialEvaluator Evaluator => _evaluator ??= new SimpleStimulusResponseTaskTrialEvaluator();
        public virtual SimpleStimulusResponseTaskDataset CreateTrials()
        {
            return this;
        }
        public virtual SimpleStimulusResponseTaskDatasetItem NextTrial(bool previousTrialCorrect)
        {
            // We should create a new algorithm, due to initialization,
            // or we check if the algorithm is completed, and return null. 
            if(_trialAdaptiveDifficultyAlgorithm == null)
            {
                // Initialize the algorithm
                _trialAdaptiveDifficultyAlgorithm = _config.AdaptiveDifficultyAlgorithm;
                // The config's algorithm object itself is used, not a clone, so its state is
                // shared with anything else that holds it. On this first call,
                // previousTrialCorrect is ignored.
                _trialAdaptiveDifficultyAlgorithm.Initialize();
            }
            else if(!_trialAdaptiveDifficultyAlgorithm.SubmitTrialResult(previousTrialCorrect))
            {
                return null;
            }
            // Difficulty is 1-based, and AdvanceEnumerator and GetTrial subtract 1 to index the
            // difficulty lists.
            var difficultyLevel = _trialAdaptiveDifficultyAlgorithm.Difficulty;
            
            var index = AdvanceEnumerator(difficultyLevel);
            return GetTrial(difficultyLevel, index);
        }

        // this method is expensive, which is the reason to not call this method at each trial
        private void DistributeTrialsByDifficulty()
        {
            TrialsByDifficulty = new List<List<SimpleStimulusResponseTaskDatasetItem>>();
            for(var i = 0; i < Trials.Count; i++)
            {
                var trial = Trials[i];
                // For example, difficulties 1, 1 and 2 produce [[a, b], [c]]. A difficulty of 0 or
                // less gives a negative index and throws ArgumentOutOfRangeException on the Add
                // below.
                var datasetItemDifficulty = trial.difficulty - 1;
                while(TrialsByDifficulty.Count <= datasetItemDifficulty)
                {
                    TrialsByDifficulty.Add(new List<SimpleStimulusResponseTaskDatasetItem>());
                }
                TrialsByDifficulty[datasetItemDifficulty].Add(trial);
            }
            // In case some of the difficulty lists are empty we remove it here.
            TrialsByDifficulty = TrialsByDifficulty.Where(list => list.Count > 0).ToList();
        }

        private void CreateIndexSelectors()
        {
            _trialSelectorsByDifficulty = new List<IIndexSelector>();
            _selectorEnumeratorByDifficulty = new List<IEnumerator<int>>();
            var listsInDifficulty = TrialsByDifficulty.Count;
            for (var i = 0; i < listsInDifficulty; i++)
            {
                // We need to clone our selector, because each difficulty needs its own state. 
                var selector = _config.ProgressionAlgorithm.Clone();
                // Each selector is initialized with its own list's length, so its indices stay
                // within that list.
                selector.Initialize(TrialsByDifficulty[i].Count);
                _trialSelectorsByDifficulty.Add(selector);
                _selectorEnumeratorByDifficulty.Add(selector.GetEnumerator());
            }
        }

        /// <summary>
        /// This rebuilds the level's selector from a new clone and stores both the selector and the
        /// enumerator, so the next call continues from the new sequence.
        /// </summary>
        private IEnumerator<int> ResetEnumerator(int difficultyLevel)
        {
            var difficultyIndex = difficultyLevel - 1;
            var selector = _config.ProgressionAlgorithm.Clone();
            selector.Initialize(TrialsByDifficulty[difficultyIndex].Count);
            var enumerator = selector.GetEnumerator();
            _trialSelectorsByDifficulty[difficultyIndex] = selector;
            _selectorEnumeratorByDifficulty[difficultyIndex] = enumerator;
            return enumerator;
        }
        
        private int AdvanceEnumerator(int difficultyLevel)
        {
            var enumerator = _selectorEnumeratorByDifficulty[difficultyLevel - 1];
            // When a level runs out of indices, a fresh selector starts that level over. A throw
            // happens only if even the new enumerator yields nothing.
            if(!enumerator.MoveNext())
            {
                enumerator = ResetEnumerator(difficultyLevel);
                if(!enumerator.MoveNext())
                {
                    throw new System.Exception("Failed to move to the first trial in the list.");
                }
            }
            return enumerator.Current;
        }
        
        private SimpleStimulusResponseTaskDatasetItem GetTrial(int difficultyLevel, int trialIndex)
        {
            var difficultyIndex = difficultyLevel - 1;
            return TrialsByDifficulty[difficultyIndex][trialIndex];
        }
    }
}
