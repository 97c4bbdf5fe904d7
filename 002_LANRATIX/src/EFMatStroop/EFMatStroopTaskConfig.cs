/*
 * Serializable settings for the numerical Stroop task: phase flags (tutorial, practice and
 * remedial default to on) plus trial-count, stimulus-type and number-range fields.
 */
using UnityEngine;
using EFMat;
using TaskPattern;
using EFMatComparison;

namespace EFMatStroop
{
    [System.Serializable]
    public class EFMatStroopTaskConfig : EFMatComparisonTaskConfig
    {
        public bool taskOnly;
        public int numberOfTrialsPerCondition;
        public int numberOfStimulusSizes;
        public bool enableTutorial = true;
        public bool enablePractice = true;
        public bool enableRemedial = true;
        public bool usingRemedial;
        public int practiceErrorsForRemedial;
        public int min;
        public int max;
        public int minDiff;

        public EFMatComparisonDatasetItem.StimType stimType;
    }
}
