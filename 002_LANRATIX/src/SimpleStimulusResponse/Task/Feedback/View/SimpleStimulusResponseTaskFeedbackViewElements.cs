using UnityEngine;
using UnityEngine.UI;
using TaskPattern;

namespace SimpleStimulusResponse.Task.Feedback.View
{

/// <summary>
/// Asset for holding trial feedback objects, such as label or buttons.
/// Holds the prefab though the actual object is the y feedbackItem object.
/// </summary>
public class SimpleStimulusResponseTaskFeedbackViewElements : MonoBehaviour, ITaskViewElements
{
    public Transform container;

    /// <summary>
    /// A single item reused for every message. The stim applicator activates it and sets its text.
    /// </summary>
    public SimpleStimulusResponseTaskFeedbackItem feedbackItem;
}
}
