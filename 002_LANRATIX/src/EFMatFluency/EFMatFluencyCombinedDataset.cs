/*
 * Serves assessment trials from two sub-datasets in turn, each for a fixed span of time.
 * CreateTrials builds a fixed and a random dataset and picks which one comes first. Each
 * TrialAtIndex call first checks the clock through SwitchSet. When durationPerSet has passed, it
 * moves to the other dataset and restarts at that dataset's first trial. Once a second span has
 * passed, it returns null.
 */
using RALNOFEN.Utility;

namespace EFMatFluency
{
    public class EFMatFluencyCombinedDataset : EFMatFluencyDataset
    {
        /// <summary>
        /// Compared with the difference of two Epoch.Time readings, so it uses the same unit as
        /// Epoch.Time. The data source sets it to the configured value times 1000, so a config
        /// value of 10 becomes 10000.
        /// </summary>
        public double durationPerSet = 5000;

        private EFMatFluencyDataset _wjDataset;
        private EFMatFluencyDataset _randomDataset;

        private bool        _randomFirst;
        private EFMatFluencyDataset _currDataset;
        private double      _startTime;
        private int         _trialIndex;
        /// <summary>
        /// Holds 0 while the first set runs and 1 while the second set runs; any higher value makes
        /// TrialAtIndex return null.
        /// </summary>
        private int         _switchCount;

        public EFMatFluencyDataset CreateTrials ( bool randomFirst )
        {
            _wjDataset = new EFMatFluencyFixedDataset().CreateTrials();
            _randomDataset = new EFMatFluencyRandomDataset().CreateTrials();
            _randomFirst = randomFirst;

            SetFirstSet();

            // Count adds both sets together, but how many trials are actually served depends on
            // elapsed time, not on this total.
            Count = _wjDataset.Count + _randomDataset.Count;
            return this;
        }

        public override EFMatFluencyDataset CreateTrials()
        {
            return CreateTrials ( true );
        }

        public override EFMatFluencyDatasetItem TrialAtIndex(int index)
        {
            // A request for index 0 restarts the whole sequence, so a rerun begins again with the
            // first set and a fresh clock.
            if ( index == 0 )
            {
                SetFirstSet();
            }

            SwitchSet();

            if ( _switchCount > 1 )
            {
                return null;
            }

            // The caller's index is ignored here; the position inside the current set comes from
            // _trialIndex, which SetFirstSet and SwitchSet reset to 0.
            index = _trialIndex;
            _trialIndex++;

            return _currDataset.TrialAtIndex( index );
        }

        private void SetFirstSet()
        {
            _startTime  = Epoch.Time;
            _currDataset = _randomFirst ? _randomDataset : _wjDataset;
            _trialIndex = 0;
            _switchCount = 0;
        }

        public void SwitchSet()
        {
            if ( (Epoch.Time - _startTime) < durationPerSet )
            {
                return;
            }

            _startTime   = Epoch.Time;
            _trialIndex  = 0;
            // This always selects the second set rather than toggling, so a later switch keeps the
            // same set and only raises _switchCount to 2.
            _currDataset = _randomFirst ? _wjDataset : _randomDataset;
            _switchCount++;
        }
    }
}
