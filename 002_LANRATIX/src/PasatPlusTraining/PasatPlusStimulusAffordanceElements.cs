/*
 * Holds the scene objects that show a PASAT+ stimulus (an equation sequence and two number
 * elements), and separately one trial's sequence index, two values and answer.
 */
using EFMGeneralTask;
using UnityEngine;

namespace PasatPlusTraining {

public class PasatPlusStimulusAffordanceElements : MonoBehaviour, IGeneralAffordanceElements
{
	public PasatPlusEquationSequence equationSequence;
	public NumberStimElement numberLeft;
	public NumberStimElement numberRight;
}

public class PasatPlusStimulusAffordanceConfig : IGeneralAffordanceConfig
{
	public int sequenceIndex;
	public int firstValue;
	public int secondValue;
	public int answer;
	public PasatPlusStimulusAffordanceElements elements;
}

}
