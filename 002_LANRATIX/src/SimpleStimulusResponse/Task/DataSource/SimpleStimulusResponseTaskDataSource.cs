/*
 * Parses the practice and assessment trial JSON from the configured data accessors into dataset
 * items, then wraps them in a practice and an assessment dataset stored under the keys "practice"
 * and "assessment". Configure must run before DatasetWithKey, because only Configure fills the
 * dictionary. Practice parsing and the practice dataset both depend on UsePractice. Both datasets
 * receive the same adaptive difficulty algorithm and index selector objects from the config.
 */
using System.Collections.Generic;
using UnityEngine;
using TaskPattern;
using SimpleStimulusResponse.Task.DataSource.Dataset;
using SimpleStimulusResponse.Task.DataSource.JsonInterpretation;
using Algorithm.IndexSelector;
using Algorithm.AdaptiveDifficultyAlgorithm;
using SimpleStimulusResponse.Task.DataSource.DataAccessor;

namespace SimpleStimulusResponse.Task.DataSource
{
/// <summary>
/// Data source for the SSR Task. Keeps track of the data related to the datasets, and
/// creates the Practice/Assessment dataset accordingly.
/// </summary>
public class SimpleStimulusResponseTaskDataSource : ITaskDataSource
{
    protected SimpleStimulusResponseTaskDataSourceConfig _config;

    protected Dictionary<string, SimpleStimulusResponseTaskDataset> _datasets;

    List<SimpleStimulusResponseTaskDatasetItem> practiceTrialsInfo;
    List<SimpleStimulusResponseTaskDatasetItem> assessmentTrialsInfo;

    public void Configure(ITaskDataSourceConfig config)
    {
        // The config is cast with as, and the rest of Configure reads its fields directly, so it
        // must be a SimpleStimulusResponseTaskDataSourceConfig.
        _config = config as SimpleStimulusResponseTaskDataSourceConfig;

        SimpleStimulusResponseTrialJsonInterpreter interpreter = new SimpleStimulusResponseTrialJsonInterpreter();

        if(_config.UsePractice)
        {
            // When UsePractice is false, practiceTrialsInfo stays unassigned and no practice
            // dataset is built from it.
            practiceTrialsInfo = interpreter.InterpretJson(_config.practiceDataAccessor.TrialsJson);
        }

        assessmentTrialsInfo = interpreter.InterpretJson(_config.assessmentDataAccessor.TrialsJson);

        // Runs after both parses because CreateDataSets reads both trial lists.
        CreateDataSets();


        
    }

    protected virtual void CreateDataSets()
    {
        // A fresh dictionary is made on each call, so calling Configure again replaces the earlier
        // datasets instead of reusing keys, which Add would reject.
        _datasets = new Dictionary<string, SimpleStimulusResponseTaskDataset>();

        SimpleStimulusResponseDatasetConfig practiceConfig =
            new SimpleStimulusResponseDatasetConfig
            {
                AdaptiveDifficultyAlgorithm = _config.adaptiveDifficultyAlgorithm,
                ProgressionAlgorithm = _config.trialIndexSelector,
                DatasetItems = practiceTrialsInfo

            };

        SimpleStimulusResponseDatasetConfig assessmentConfig =
            new SimpleStimulusResponseDatasetConfig
            {
                AdaptiveDifficultyAlgorithm = _config.adaptiveDifficultyAlgorithm,
                ProgressionAlgorithm = _config.trialIndexSelector,
                DatasetItems = assessmentTrialsInfo

            };

        if(_config.UsePractice)
        {
            _datasets.Add("practice", new SimpleStimulusResponseTaskPracticeDataset(practiceConfig));
        }

        _datasets.Add("assessment", new SimpleStimulusResponseTaskAssessmentDataset(assessmentConfig));
    
    }

    public virtual SimpleStimulusResponseTaskDataset DatasetWithKey(string key)
    {
        if (_datasets.ContainsKey(key))
            return _datasets[key];

        // Unknown keys give null instead of throwing. This includes "practice" when UsePractice
        // was false.
        return null;
    }


}
}
