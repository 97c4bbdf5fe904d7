/*
 * Plain holder of practice counters and flags; all fields are private, and isPractice starts true.
 */
using UnityEngine;

namespace PasatPlusTraining {
public class PasatPlusPractice
{
    int incorrectPracticeAnswers;
    int correctPracticeAnswers;
    bool isRemedial;
    bool hasCompletedRemedial;
    int practiceSessionNumber;
    bool isPractice = true;
}

}
