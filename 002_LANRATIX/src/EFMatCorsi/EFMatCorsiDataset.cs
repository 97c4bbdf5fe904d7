/*
 * Produces Corsi trials one at a time. On its first call, NextTrial initializes the sequence type
 * and the difficulty algorithm. On later calls it reports the previous result to the algorithm,
 * and it stops when the algorithm declines. Each trial pops a sequence at the current difficulty,
 * stores a new Evaluator for it, and expands it into one item per block.
 */
using System.Collections.Generic;
using Algorithm.AdaptiveDifficultyAlgorithm;
using RALNOFEN.SequenceType;

namespace EFMatCorsi
{
    public class EFMatCorsiDataset
    {
        protected EFMatCorsiSequences _sequences;
        protected readonly EFMatCorsiDatasetConfig _config;
        protected IAdaptiveDifficultyAlgorithm _algorithm;
        protected ISequencesType _sequenceType;

        public EFMatCorsiTrialEvaluator Evaluator { get; private set; }

        public EFMatCorsiDataset(EFMatCorsiDatasetConfig config)
        {
            _config = config;
        }

        private EFMatCorsiTrialEvaluator CreateEvaluator(int[] targetSequence)
        {
            return new EFMatCorsiTrialEvaluator(targetSequence);
        }
        
        public List<EFMatCorsiDatasetItem> NextTrial(bool previousTrialCorrect)
        {
            // The sequences are converted once, on the first trial, and are then depleted across
            // later calls.
            if (_sequenceType == null)
            {
                _sequenceType = _config.SequenceType;
                _sequenceType.Initialize();
                
                _sequences = new EFMatCorsiSequences(_sequenceType.Sequences);
            }

            // The first call only initializes, so its previousTrialCorrect is ignored. After that,
            // a false return from SubmitTrialResult ends the dataset by returning null.
            if (_algorithm == null)
            {
                _algorithm = _config.DifficultyAlgorithm;
                _algorithm.Initialize();
            }
            else if (!_algorithm.SubmitTrialResult(previousTrialCorrect)) return null;
            
            int difficulty = _algorithm.Difficulty;
            // The difficulty is used directly as the index into the sequence lists, so it must
            // fall within the lists that EFMatCorsiSequences holds.
            int[] sequence = _sequences.Pop(difficulty);

            Evaluator = CreateEvaluator(sequence);
            return CreateTrial(sequence);
        }

        protected List<EFMatCorsiDatasetItem> CreateTrial(int[] sequence)
        {
            List<EFMatCorsiDatasetItem> trial = new List<EFMatCorsiDatasetItem>();

            for (int blockIndex = 0; blockIndex < _config.NumBlocks; blockIndex++)
            {
                // Maps each block to its position in the sequence, and a block missing from the
                // sequence gets presentOrder -1 and is inactive. Example: sequence [4,1] with 12
                // blocks gives block 4 order 0, block 1 order 1, and the other ten blocks -1.
                var orderIndex = System.Array.IndexOf(sequence, blockIndex);
                var active = (orderIndex != -1)
                    ? EFMatCorsiDatasetItem.BlockActivityType.Active
                    : EFMatCorsiDatasetItem.BlockActivityType.Inactive;

                trial.Add(new EFMatCorsiDatasetItem
                {
                    stimType = _config.StimType,
                    blockActivityType = active,
                    presentOrder = orderIndex,
                });
            }

            return trial;
        }
    }

    public class EFMatCorsiDatasetConfig
    {
        public IAdaptiveDifficultyAlgorithm DifficultyAlgorithm { get; set; }
        public ISequencesType SequenceType { get; set; }
        public EFMatCorsiDatasetItem.StimType StimType { get; set; }
        public int NumBlocks { get; set; } = 12;
    }

    public class EFMatCorsiDatasetItem
    {
        public enum StimType
        {
            AnonymousBlock = -1,
            SmallDog = 0,
            SmallGopher = 1,
            SmallMonkey = 2,
            BigDog = 3,
            BigMonkey = 4,
            MAX
        }

        public enum BlockActivityType
        {
            Active,
            Inactive,
            MAX
        }

        public int presentOrder;
        public StimType stimType = StimType.AnonymousBlock;
        public BlockActivityType blockActivityType = BlockActivityType.Inactive;
    }
}
