using System.Collections.Generic;

namespace EFMatComparison {
    // Dataset

    public class EFMatComparisonDatasetItem {

        /// <summary>
        /// Default shares value 0 with WholeNumbers, so Fractions is 1, not 2.
        /// </summary>
        public enum NumberSetLabel {
            WholeNumbers,
            Default = WholeNumbers,
            Fractions,
            Fractions1,
            Fractions2,
            Fractions3,
            MAX // leave this at the end
        }

        public NumberSetLabel numberSetLabel;
        public EFMatComparisonNumberPair numberPair;

        // special fields, available for configurator
        public enum StimType { Animals, Dots, Numbers, MAX }
        public StimType stimType;

        public enum ProblemType { Congruent, Incongruent, Neutral, MAX }
        public ProblemType problemType;

        public enum StimulusSize { Small, Large, MAX }
        public StimulusSize stimulusSize;
        /// <summary>
        /// These are separate from stimulusSize so each side can carry its own size.
        /// </summary>
        public StimulusSize leftStimulusSize, rightStimulusSize;
    }

    // DataSource

    public class EFMatComparisonDataSourceConfig : TaskPattern.ITaskDataSourceConfig {
        public List<EFMatComparisonStimulusSet> stimulusSets;
        public EFMatComparisonDatasetItem.StimType stimType;
        public EFMatComparisonDatasetItem.NumberSetLabel numberSetLabel;
    }

    // ItemConfigurator

    public class EFMatComparisonItemConfig {

        // This object is responsible for conveying item specific characteristics to an instantiated Item.

        public string problemType; // 'congruent' | 'incongruent' | 'neutral'
        public bool isNumber; // true - number, false, shape
        public float numValue;
        public string numString;

        // for shape
        public bool isLarge;
        public int imageIndex;

        public bool isShape;
        public int shapeIndex;

        public float delay;
        /// <summary>
        /// Without an explicit value, delay starts at 0 and duration at 1.
        /// </summary>
        public float duration = 1f;
    }
}
