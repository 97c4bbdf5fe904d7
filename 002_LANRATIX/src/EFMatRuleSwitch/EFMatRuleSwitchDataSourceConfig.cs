/*
 * Holds the serialized settings that EFMatRuleSwitchDataSource reads: a task-only switch,
 * per-block enable flags that default to on, timing values, and the three assessment set counts
 * passed to every assessment-style dataset.
 */
using EFMatCongruency;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchDataSourceConfig : EFMatCongruencyDataSourceConfig
    {
        /// <summary>
        /// When true, CreateDataSets builds only the task-only dataset and ignores all the enable
        /// flags.
        /// </summary>
        public bool taskOnly;

        /// <summary>
        /// CreateDataSets reads none of the three Tutorial flags.
        /// </summary>
        public bool enableColorTutorial = true;
        public bool enableColorPractice = true;
        public bool enableColorRemedial = true;
        public bool enableColorAssessment  = true;

        public bool enableShapeTutorial = true;
        public bool enableShapePractice = true;
        public bool enableShapeRemedial = true;
        public bool enableShapeAssessment = true;

        public bool enableMixedTutorial = true;
        public bool enableMixedPractice = true;
        public bool enableMixedRemedial = true;

        /// <summary>
        /// CreateDataSets decides the color-first order from firstAssessment, not from this field.
        /// </summary>
        public bool colorFirstAssessment;
        public int assessmentMixedRounds;
        public int assessmentColorOnlyRounds;
        public int assessmentShapeOnlyRounds;
        public int lastTrialInBlock1;
        public int lastTrialInBlock2;
        public EFMatCongruencyDatasetItem.StimType stimType;
        public EFMatCongruencyDatasetItem.FirstAssessment firstAssessment;
        public double stimDisplayTime;
        public double preTaskTime;

        public int mixedAssessmentSets;
        public int colorAssessmentSets;
        public int shapeAssessmentSets;
    }
}
