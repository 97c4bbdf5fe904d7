/*
 * Builds the named datasets a fluency task draws its trials from. Configure stores the config and
 * rebuilds the dictionary on each call. The "assessment" dataset depends on datasetList: QM gives
 * a random set, WJ gives a fixed set, and any other value gives a timed combined set. "practice"
 * and "remedial" are always added. DatasetWithKey works only after Configure has run.
 */
using System.Collections.Generic;
using TaskPattern;

namespace EFMatFluency
{
	public class EFMatFluencyDataSource : ITaskDataSource
	{
	    private EFMatFluencyDataSourceConfig _config;

        Dictionary<string, EFMatFluencyDataset> _datasets;

	    public void Configure ( ITaskDataSourceConfig config )
	    {
	        // The as cast yields null for any other config type, and then CreateDatasets fails
	        // when it reads _config.
	        _config = config as EFMatFluencyDataSourceConfig;
            CreateDatasets();
        }
	
	    private void CreateDatasets()
	    {
	        _datasets = new Dictionary<string, EFMatFluencyDataset>();

	        if (_config.datasetList == EFMatFluencyTaskConfig.FluencyDatasetList.QM) {
	            AddQMAssessment ();
	        } else if (_config.datasetList == EFMatFluencyTaskConfig.FluencyDatasetList.WJ) {
	            AddWJAssessment ();
	        } else {
	            AddAssessment ();
	        }

	        // Practice and remedial are separate instances, each holding the same two hard-coded
	        // trials.
	        AddPractice();
            AddRemedial();
        }

        private void AddQMAssessment()
        {
            _datasets.Add("assessment", new EFMatFluencyRandomDataset().CreateTrials());
        }

        private void AddWJAssessment()
        {
            _datasets.Add("assessment", new EFMatFluencyFixedDataset().CreateTrials());
        }

        private void AddAssessment()
	    {
	        // The config gives durationPerSet per set; multiplying by 1000 turns the default of 10
	        // into 10000 for the combined dataset's clock check.
	        _datasets.Add("assessment", new EFMatFluencyCombinedDataset()
	                    {
	                        durationPerSet = _config.durationPerSet*1000.0
	                    }.CreateTrials( _config.randomSetFirst) );
	    }

	    private void AddPractice()
	    {
	        _datasets.Add( "practice", new EFMatFluencyPracticeDataset().CreateTrials() );
	    }

	    private void AddRemedial()
	    {
	        _datasets.Add( "remedial", new EFMatFluencyPracticeDataset().CreateTrials() );
	    }

	    public EFMatFluencyDataset DatasetWithKey( string key )
	    {
	        // The Dictionary indexer throws KeyNotFoundException for any key other than
	        // assessment, practice or remedial.
	        return _datasets[ key ];
	    }

	}
}
