using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace SimpleStimulusResponse.Task.Feedback.View
{
/// <summary>
/// Assets used for presenting trial feedback. This is the actual object that is prefabbed
/// </summary>
public class SimpleStimulusResponseTaskFeedbackItem : MonoBehaviour
{
    /// <summary>
    /// Receives the message after placeholders have been replaced.
    /// </summary>
    public TMP_Text displayText;
}
}
