/*
 * Scene references for one response item: its container, the clickable button and the label that
 * shows its response text.
 */
using TaskPattern;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SimpleStimulusResponse.Task.Response
{
    public class SimpleStimulusResponseTaskResponseItemViewElements : MonoBehaviour, ITaskViewElements
    {

        public Transform container;

        public Button button;
        public TMP_Text label;
    }
}
