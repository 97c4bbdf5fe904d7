/*
 * Turns a trial index into stimulus settings for one fluency trial. Configure stores the
 * configurator config, makes sure a StimulusItemConfig exists and clears the current trial. Each
 * UpdateConfiguration call takes trialIndex from the params, fetches that trial from
 * Config.dataset and copies its operands and operator into StimulusItemConfig. When the dataset
 * returns null, the stimulus config is cleared, so HasItemConfigs reports false.
 */
using TaskPattern;
using RALNOFEN.Utility;
using RALNOFEN.Extensions;
using UnityEngine;

namespace EFMatFluency
{
	public class EFMatFluencyItemConfigurator : ITaskItemConfigurator
	{
	    public EFMatFluencyItemConfiguratorConfig Config;
        public EFMatFluencyDatasetItem Trial { get { return _trial; }}
        public int                  trialIndex;
        private EFMatFluencyDatasetItem _trial;

	    public EFMatFluencyItemConfig StimulusItemConfig { get; private set; }

	    public ITaskItemConfigurator Configure ( ITaskItemConfiguratorConfig config )
	    {
	        Config = config as EFMatFluencyItemConfiguratorConfig;
	        CreateConfigs();
	        // Clearing the trial here means a stale trial from an earlier run is not kept before
	        // the next UpdateConfiguration call.
	        _trial = null;
	        return this;
	    }

	    private void CreateConfigs()
	    {
	        // This creates the config only when it is missing, including after SetStim has cleared
	        // it to null.
	        if ( StimulusItemConfig == null ) 				{ StimulusItemConfig = new EFMatFluencyItemConfig(); }
	    }

	    public virtual void UpdateConfiguration( ITaskItemConfiguratorParams configuratorParams)
	    {
            // The as cast gives null for other param types, and reading trialIndex from null then
            // throws.
            GeneralTaskItemConfiguratorParams p = configuratorParams as GeneralTaskItemConfiguratorParams;
	        trialIndex = p.trialIndex;
            UpdateConfiguration();
        }

        public void UpdateConfiguration()
	    {
	        // The trial must be fetched before SetStim, which reads _trial.
	        SetTrial( trialIndex );
            SetStim();
	        SetResponses();
	    }

	    public bool HasItemConfigs()
	    {
	        return	StimulusItemConfig 	!= null;
	    }

	    private void SetTrial( int trialIndex )
	    {
	        _trial = Config.dataset.TrialAtIndex( trialIndex );
	    }

        private void SetStim()
	    {
	        if ( _trial == null )
	        {
	            // A null trial ends the sequence: HasItemConfigs returns false from this point on.
	            StimulusItemConfig = null;
	            return;
	        }

            StimulusItemConfig.num1             = _trial.num1;
	        StimulusItemConfig.num2             = _trial.num2;
            StimulusItemConfig.operation        = _trial.operationSymbol;
	    }

	    private void SetResponses()
	    {
            
	    }
    }
}
