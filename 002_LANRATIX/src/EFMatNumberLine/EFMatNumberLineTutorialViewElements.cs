/*
 * Tutorial elements plus one keyframe sequence, seqEighths, assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ZENTANOR;
using EFMat;
using TaskPattern;
using FormExercise;
namespace EFMatNumberLine {
	public class EFMatNumberLineTutorialViewElements : EFMatTutorialViewElements {
    public TKeyframeSequence seqEighths;
	}
}
