/*
 * Builds the named datasets for a session from its configuration and serves them by key, along
 * with stimulus sets looked up by key. Configure must run first. It stores the config and its
 * stimulus sets, then calls CreateDataSets, which fills a fresh dictionary. With taskOnly set,
 * only the "taskOnly" dataset is built. Otherwise each phase (dogs, cats, mixed) adds its
 * practice, remedial and assessment datasets according to its flags. DatasetWithKey and
 * StimulusSetWithKey are the read side once configuration is done.
 */
using System.Collections.Generic;
using TaskPattern;

namespace EFMatCancellation
{
    public class EFMatCancellationDataSource : ITaskDataSource
    {
        public List<EFMatCancellationStimulusSet> StimulusSets { get; set; }

        private EFMatCancellationDataSourceConfig _config;
        private Dictionary<string, EFMatCancellationDataset> _datasets;

        public void Configure(ITaskDataSourceConfig config)
        {
            // A config of any other type leaves _config null, and the next line then throws a
            // NullReferenceException.
            _config = config as EFMatCancellationDataSourceConfig;

            StimulusSets = _config.stimulusSets;

            CreateDataSets();
        }

        protected virtual void CreateDataSets()
        {
            // Recreated on each call, so calling Configure again discards the earlier datasets.
            // Within one call each key below is added at most once, so Dictionary.Add never meets
            // a duplicate.
            _datasets = new Dictionary<string, EFMatCancellationDataset>();

            if (_config.taskOnly)
            {
                AddTaskOnlyTask();
            }
            else
            {
                // A remedial dataset is built only when its practice dataset is enabled;
                // enableDogRemedial on its own has no effect.
                if (_config.enableDogPractice)
                {
                    AddDogsFirstPracticeDataset();
                    if (_config.enableDogRemedial)
                    {
                        AddDogsRemedialDataset();
                    }
                }
                // Assessment datasets depend only on their own flag, not on practice being
                // enabled.
                if (_config.enableDogAssessment)
                {
                    AddDogsAssessmentDataset();
                }

                if (_config.enableCatPractice)
                {
                    AddCatsPracticeDataset();
                    if (_config.enableCatRemedial)
                    {
                        AddCatsRemedialDataset();
                    }
                }

                if (_config.enableCatAssessment)
                {
                    AddCatsAssessmentDataset();
                }

                if (_config.enableMixedPractice)
                {
                    AddDogsAndCatsPracticeDataset();
                    if (_config.enableMixedRemedial)
                    {
                        AddDogsAndCatsRemedialDataset();
                    }
                }

                if (_config.enableMixedAssessment)
                {
                    AddDogsAndCatsAssessmentDataset();
                }
            }

        }

        private void AddTaskOnlyTask()
        {
            // Uses the mixed assessment settings and DogsAndCats stimuli: numOfSetsPerBlock sets
            // of numMixedAssessmentTrials rows each.
            var taskOnlyDataset = new EFMatCancellationDataset()
                //Change the row logistics numTarg/numNonTarg to use different configurations
                .CreateMultipleTrialSets(
                    _config.numOfSetsPerBlock,
                    _config.numMixedAssessmentTrials,
                    EFMatCancellationTaskConfig.StimType.DogsAndCats);
            _datasets.Add("taskOnly", taskOnlyDataset);
        }
        private void AddDogsFirstPracticeDataset()
        {
            // Dog practice is the only dataset built with CreateFirstPracticeTrials, so its first
            // row has numPracticeTrials items and a single target.
            _datasets.Add("dogsFirstPractice", 
                new EFMatCancellationDataset()
                .CreateFirstPracticeTrials(
                    _config.numPracticeTrials, 
                    EFMatCancellationTaskConfig.StimType.Dogs));
        }
        private void AddDogsRemedialDataset()
        {
            // Built with CreateTrials and numPracticeTrials, like the cat and mixed practice
            // datasets, but as a separate instance with its own rows.
            _datasets.Add("dogsRemedial", 
                new EFMatCancellationDataset()
                .CreateTrials(
                    _config.numPracticeTrials, 
                    EFMatCancellationTaskConfig.StimType.Dogs));
        }
        private void AddDogsAssessmentDataset()
        {
            // Single-species assessments use a fixed 10 sets, whereas the mixed one reads
            // numOfSetsPerBlock; e.g. numSingleAssessmentTrials = 3 gives 30 rows.
            var dogsAssessmentDataset = new EFMatCancellationDataset()
                //Change the row logistics numTarg/numNonTarg to use different configurations
                .CreateMultipleTrialSets(
                    10, 
                    _config.numSingleAssessmentTrials, 
                    EFMatCancellationTaskConfig.StimType.Dogs);
            _datasets.Add("dogsAssessment", dogsAssessmentDataset);
        }
        private void AddCatsPracticeDataset()
        {
            _datasets.Add("catsPractice", 
                new EFMatCancellationDataset()
                .CreateTrials(
                    _config.numPracticeTrials, 
                    EFMatCancellationTaskConfig.StimType.Cats));
        }
        private void AddCatsRemedialDataset()
        {
            _datasets.Add("catsRemedial", 
                new EFMatCancellationDataset()
                .CreateTrials(
                    _config.numPracticeTrials, 
                    EFMatCancellationTaskConfig.StimType.Cats));
        }
        private void AddCatsAssessmentDataset()
        {
            var catsAssessmentDataset = new EFMatCancellationDataset()
                //Change the row logistics numTarg/numNonTarg to use different configurations
                .CreateMultipleTrialSets(
                    10, 
                    _config.numSingleAssessmentTrials, 
                    EFMatCancellationTaskConfig.StimType.Cats);
            _datasets.Add("catsAssessment", catsAssessmentDataset);
        }
        private void AddDogsAndCatsPracticeDataset()
        {
            _datasets.Add("dogsAndCatsPractice", 
                new EFMatCancellationDataset()
                .CreateTrials(
                    _config.numPracticeTrials, 
                    EFMatCancellationTaskConfig.StimType.DogsAndCats));
        }
        private void AddDogsAndCatsRemedialDataset()
        {
            _datasets.Add("dogsAndCatsRemedial", 
                new EFMatCancellationDataset()
                .CreateTrials(
                    _config.numPracticeTrials, 
                    EFMatCancellationTaskConfig.StimType.DogsAndCats));
        }
        /// <summary>
        /// Same settings as the task-only dataset, stored under its own key.
        /// </summary>
        private void AddDogsAndCatsAssessmentDataset()
        {
            //Change the row logistics numTarg/numNonTarg to use different configurations
            var dogsAndCatsAssessmentDataset = new EFMatCancellationDataset()
                .CreateMultipleTrialSets(
                    _config.numOfSetsPerBlock, 
                    _config.numMixedAssessmentTrials, 
                    EFMatCancellationTaskConfig.StimType.DogsAndCats);
            _datasets.Add("dogsAndCatsAssessment", dogsAndCatsAssessmentDataset);
        }

        public virtual EFMatCancellationDataset DatasetWithKey(string key)
        {
            // Throws KeyNotFoundException for any key whose dataset was not built, such as one for
            // a disabled phase.
            return _datasets[key];
        }

        public virtual EFMatCancellationStimulusSet StimulusSetWithKey(string key)
        {
            // Returns null when no sets were supplied or no key matches. With duplicate keys, the
            // first set in list order wins.
            if (StimulusSets == null) return null;

            EFMatCancellationStimulusSet set = null;
            for (int i = 0; i < StimulusSets.Count; i++)
            {
                if (StimulusSets[i].key == key)
                {
                    set = StimulusSets[i];
                    break;
                }
            }

            return set;
        }
    }
}
