/*
 * Magnitude task settings: logging meta, a cue time that defaults to 0.5, the data source and
 * dataset, the stimulus set, and the stimulus type and number-set label chosen for the run.
 */
using UnityEngine;
using EFMat;
using EFMatComparison;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeTaskConfig : EFMatComparisonTaskConfig
    {
        public EFMatLoggingMeta loggingMeta;
        public float cueTime = 0.5f;

        public EFMatMagnitudeDataSource dataSource;
        public EFMatMagnitudeDataset dataset;
        public EFMatComparisonStimulusSet stimulusSet;
        public EFMatComparisonDatasetItem.StimType stimType;
        public EFMatComparisonDatasetItem.NumberSetLabel numberSetLabel;
    }
}
