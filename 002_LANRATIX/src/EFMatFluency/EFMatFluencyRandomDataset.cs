/*
 * Builds a mixed-operation dataset from the addition, subtraction, multiplication and division
 * number sets. Each list is shuffled once. The dataset then takes as many rounds as the shortest
 * list allows, and each round takes the item at the same position from every list. Before each
 * round the order of the four operations is reshuffled, so every four consecutive trials hold one
 * problem of each operation in random order.
 */
using System.Collections.Generic;
using RALNOFEN.Extensions;

namespace EFMatFluency
{
    public class EFMatFluencyRandomDataset : EFMatFluencyDataset
    {
        private List<string> _additions;
        private List<string> _subtractions;
        private List<string> _multiplications;
        private List<string> _divisions;
        /// <summary>
        /// Holds the same four list objects as the fields above, so the shuffling in
        /// ShuffleNumberSets also affects what CreateRandomTrials reads from here.
        /// </summary>
        private List<List<string>> _operationSets;
        private int _numberSetCount;

        public override EFMatFluencyDataset CreateTrials()
        {
            Trials = new List<EFMatFluencyDatasetItem>();

            // The order matters: the lists must exist before they are shuffled and counted, and
            // the count must be known before trials are built.
            LoadNumberSets();
            ShuffleNumberSets();
            SetNumberSetCount();
            CreateRandomTrials();

            Count = Trials.Count;
            return this;
        }

        private void CreateRandomTrials()
        {
            // Example: with 100 additions and 121 items in each of the other sets, there are 100
            // rounds and 400 trials; items past position 99 in the longer lists are not used.
            for ( int currIndex = 0; currIndex < _numberSetCount; currIndex++ )
            {
                // Only the order of the four operations changes here; the positions inside each
                // list were fixed by the earlier shuffle.
                ShuffleOperationSets();
                for ( int opIndex = 0; opIndex < _operationSets.Count; opIndex++ )
                {
                    Trials.Add( NumberSetItemToTrial ( _operationSets[ opIndex ][ currIndex ] ));

                }
            }
        }

        private void LoadNumberSets()
        {
            _additions = new EFMatFluencyNumberSetAddition().NumberSet();
            _subtractions = new EFMatFluencyNumberSetSubtraction().NumberSet();
            _multiplications = new EFMatFluencyNumberSetMultiplication().NumberSet();
            _divisions = new EFMatFluencyNumberSetDivision().NumberSet();

            _operationSets = new List<List<string>>();
            _operationSets.Add( _additions );
            _operationSets.Add( _subtractions );
            _operationSets.Add( _multiplications );
            _operationSets.Add( _divisions );
        }

        private void ShuffleNumberSets()
        {
            _additions.Shuffle();
            _subtractions.Shuffle();
            _multiplications.Shuffle();
            _divisions.Shuffle();
        }

        private void ShuffleOperationSets()
        {
            _operationSets.Shuffle();
        }

        private void SetNumberSetCount()
        {
            // Starting at int.MaxValue means the first comparison takes the addition count; the
            // final check turns the untouched starting value into 0.
            _numberSetCount = int.MaxValue;
            if ( _additions.Count < _numberSetCount )
            {
                _numberSetCount = _additions.Count;
            }

            if ( _subtractions.Count < _numberSetCount )
            {
                _numberSetCount = _subtractions.Count;
            }

            if ( _multiplications.Count < _numberSetCount )
            {
                _numberSetCount = _multiplications.Count;
            }

            if ( _divisions.Count < _numberSetCount )
            {
                _numberSetCount = _divisions.Count;
            }

            if ( _numberSetCount == int.MaxValue )
            {
                _numberSetCount = 0;
            }
        }
    }
}
