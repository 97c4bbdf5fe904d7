/*
 * Holds the scene references a response view is given: a container transform and a button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TaskPattern
{
    public class GeneralTaskResponseViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public Button button;
    }
}
