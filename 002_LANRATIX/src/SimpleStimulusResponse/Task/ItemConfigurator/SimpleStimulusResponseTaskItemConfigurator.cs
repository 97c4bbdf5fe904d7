/*
 * Prepares each trial for presentation. UpdateConfiguration clears the shared event logger and
 * logs the one-based trial number. It then asks the dataset for the next trial, given the previous
 * result, and looks up the trial's stimulus assets and response labels in the asset set. Configure
 * must run first because it supplies the dataset, asset set and logger. When the dataset returns
 * no trial, HasTrial becomes false and Stim and Responses keep their previous contents.
 */
using System.Collections.Generic;
using UnityEngine;
using TaskPattern;
using SimpleStimulusResponse.Task.AssetSource.Resources;
using SimpleStimulusResponse.Task.StimulusSet;
using SimpleStimulusResponse.Task.DataSource.Dataset;
using SimpleStimulusResponse.Task.Logging.Events;
using SimpleStimulusResponse.Task.AssetSource.AssetSet;

namespace SimpleStimulusResponse.Task.ItemConfigurator
{
/// <summary>
/// Sets up the configuration data for the current trial, based on its own configuration.
/// </summary>
public class SimpleStimulusResponseTaskItemConfigurator : ITaskItemConfigurator
{
    private SimpleStimulusResponseTaskDatasetItem _trial;
    private SimpleStimulusResponseTaskStimulusSet _stimulusSet;
    private SimpleStimulusResponseAssetSet _assetSet;
    private ISimpleStimulusResponseEventLogger _trialEventLogger;

    /// <summary>
    /// Replaced as a whole on each trial by SetStims, and holds only the stimulus assets that were
    /// found.
    /// </summary>
    public SimpleStimulusResponseTaskItemConfig Stim { get; protected set; }

    public SimpleStimulusResponseTaskDatasetItem CurrentTrialConfig { get => _trial; }

    public bool HasTrial { get => (_trial != null); }

    public SimpleStimulusResponseTaskDatasetItem CurrTrial { get => _trial; }

    public List<Response> Responses { get; protected set; } = new List<Response>();

    private ITaskItemConfiguratorConfig Config { get; set; }

    public ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
    {
        Config = config;

        if (_stimulusSet == null)
            _stimulusSet = new SimpleStimulusResponseTaskStimulusSet();

        // A config of another type makes this cast throw. A null config leaves the asset set and
        // logger null.
        _assetSet = ((SimpleStimulusResponseTaskItemConfiguratorConfig)Config)?.assetSet;
        _trialEventLogger = ((SimpleStimulusResponseTaskItemConfiguratorConfig)Config)?.trialEventLogger;

        return this;
    }


    /// <summary>
    /// Pairs a response's label asset with its data. The trial evaluator reads
    /// responseData.isCorrect at the selected index of Responses.
    /// </summary>
    public struct Response
    {
        public SimpleStimulusResponseLabelResource labelResource;
        public ResponseData responseData;

        public Response(SimpleStimulusResponseLabelResource labelResource, ResponseData responseData)
        {
            this.labelResource = labelResource;
            this.responseData = responseData;
        }
    }

    public void UpdateConfiguration(ITaskItemConfiguratorParams configuratorParams = null)
    {
        // The log is cleared first so that the Add calls below do not collide with keys left from
        // the previous trial.
        _trialEventLogger.ClearLog();
        // With no params the index counts as 0, so trial number 1 is logged; an index of 4 logs 5.
        _trialEventLogger.LogEvent("trialNumber", new SimpleStimulusResponseValueEvent((((SimpleStimulusResponseTaskItemConfiguratorParams)configuratorParams)?.trialIndex ?? 0) + 1));
        // Missing params count the previous trial as correct.
        SetTrial(((SimpleStimulusResponseTaskItemConfiguratorParams)configuratorParams)?.isCorrect ?? true);
        SetStims();
        SetResponses();


    }

    private void SetTrial(bool previousTrialCorrect)
    {
        SimpleStimulusResponseTaskDataset dataset = ((SimpleStimulusResponseTaskItemConfiguratorConfig)Config)?.dataset;
        _trial = dataset?.NextTrial(previousTrialCorrect);
    }

    private void SetStims()
    {
        if (_trial == null) return;

        List<ISimpleStimulusResponseResource> resources = new List<ISimpleStimulusResponseResource>();

        // Each presentation type is fetched separately. A failed lookup is logged and skipped, so
        // the trial can be shown with fewer resources than it lists.
        foreach (string type in _trial.presentationTypes)
            try
            {
                resources.Add(FetchAssetByPresentationID(type, _trial.presentationID));
            }
            catch (System.Exception ex)
            {
                Debug.LogException(ex);
            }

        // Logged even when some fetches failed, so it records the requested types rather than the
        // ones found.
        _trialEventLogger.LogEvent("presentationTypes", new SimpleStimulusResponseMultiStringEvent(_trial.presentationTypes));
        _trialEventLogger.LogEvent("presentationID", new SimpleStimulusResponseValueEvent(_trial.presentationID));

        Stim = new SimpleStimulusResponseTaskItemConfig { resources = resources };
    }

    private ISimpleStimulusResponseResource FetchAssetByPresentationID(string type, string id)
    {
        var asset = _assetSet.FetchAsset<ISimpleStimulusResponseResource>(type, id, out var found);
        if (found && asset != null)
            return asset;

        // Thrown both when the asset is missing and when it is found but null. SetStims catches
        // it.
        throw new KeyNotFoundException("Failed to fetch asset for Presentation Type '" + type + "' and ID '" + id + "'");
    }

    private void SetResponses()
    {
        if (_trial == null) return;

        // Cleared only when a trial exists, so this trial's responses replace the previous ones
        // rather than being appended.
        Responses.Clear();

        foreach (ResponseData response in _trial.responses)
        {
            // Response labels always come from the "label" asset type, keyed by responseID.
            // Missing labels are skipped, so Responses can be shorter than the trial's response
            // list, which shifts the indices of later responses.
            SimpleStimulusResponseLabelResource labelResource = _assetSet.FetchAsset<SimpleStimulusResponseLabelResource>("label", response.responseID, out bool exists);

            if (exists)
                Responses.Add(new Response(labelResource, response));
            else
                Debug.LogError("Unable to retrieve responseData label for responseID: \"" + response.responseID + "\" from asset set");
        }
    }
}
}
