/*
 * Holds five integer values for one test type: trial count, correct answers, current step factor,
 * response window and delay interval. The first constructor takes the response window and step
 * factor and starts the other three at zero; the second copies every field from another instance.
 */
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.PlatformSpecifics;
using LANRATIX.ACE.Games.GenericGame;
using LANRATIX.ACE.Section;
using UnityEngine;
using UnityEngine.Events;

namespace LANRATIX.ACE.Games.GenericGame
{
    public struct TestTypeData
    {
        public int TrialCount;
        public int CurrentStepFactor;
        public int CurrentResponseWindow;
        public int CorrectAnswers;
        public int CurrentDelayWindowInterval;

        public TestTypeData(int currentResponseWindow, int currentStepFactor)
        {
            CurrentResponseWindow = currentResponseWindow;
            CurrentStepFactor = currentStepFactor;
            TrialCount = 0;
            CorrectAnswers = 0;
            CurrentDelayWindowInterval = 0;
        }

        public TestTypeData(TestTypeData testTypeData)
        {
            CurrentResponseWindow = testTypeData.CurrentResponseWindow;
            CurrentStepFactor = testTypeData.CurrentStepFactor;
            TrialCount = testTypeData.TrialCount;
            CorrectAnswers = testTypeData.CorrectAnswers;
            CurrentDelayWindowInterval = testTypeData.CurrentDelayWindowInterval;
        }
    }
}
