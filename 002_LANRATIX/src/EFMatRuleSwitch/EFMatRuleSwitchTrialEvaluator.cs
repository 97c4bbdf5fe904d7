/*
 * Judges one response triple against a fixed target triple. The constructor rejects a target whose
 * type is MAX. Evaluate compares the response's type, plus its shape for Shape responses or its
 * color for any other type.
 */
using System;
using EFMatCongruency;
using TaskPattern;
using UnityEngine;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchTrialEvaluator : ITrialEvaluator
    {
        private readonly (EFMatCongruencyDatasetItem.ProblemType type, EFMatCongruencyDatasetItem.StimShape shape, EFMatCongruencyDatasetItem.StimColor color) _targetSequence;

        public EFMatRuleSwitchTrialEvaluator((EFMatCongruencyDatasetItem.ProblemType type, EFMatCongruencyDatasetItem.StimShape shape, EFMatCongruencyDatasetItem.StimColor color) targetSequence)
        {
            // A target of type MAX is rejected with ArgumentNullException.
            if (targetSequence.type == EFMatCongruencyDatasetItem.ProblemType.MAX) { throw new ArgumentNullException(nameof(targetSequence)); }
            _targetSequence = targetSequence;
        }

        public bool Evaluate((EFMatCongruencyDatasetItem.ProblemType type, EFMatCongruencyDatasetItem.StimShape shape, EFMatCongruencyDatasetItem.StimColor color) inputSequence)
        {
            UnityEngine.Debug.Log($"Problem: {_targetSequence.type}, {_targetSequence.shape}, {_targetSequence.color}");
            UnityEngine.Debug.Log($"Response: {inputSequence.type}, {inputSequence.shape}, {inputSequence.color}");

            if (inputSequence.type == EFMatCongruencyDatasetItem.ProblemType.Shape)
            {
                //assumes you can only respond with color or shape and not both or none
                return _targetSequence.type == inputSequence.type && _targetSequence.shape == inputSequence.shape;
            }

            // Example: with target (Color, Circle, Red), response (Color, Square, Red) returns
            // true. Response (Shape, Circle, Red) takes the shape branch and returns false,
            // because the types differ.
            return _targetSequence.type == inputSequence.type && _targetSequence.color == inputSequence.color;
        }
    }
}
