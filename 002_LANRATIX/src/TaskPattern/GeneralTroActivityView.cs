/*
 * Empty view, elements and config types for the general intro and outro activity; the elements
 * hold just a container.
 */
using UnityEngine;

namespace TaskPattern
{
    public class GeneralTroActivityView : GeneralTaskView
    {
    }

    public class GeneralTroActivityViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
    }

    public class GeneralTroActivityViewConfig : ITaskViewConfig
    {
    }
}
