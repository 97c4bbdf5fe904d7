/*
 * The top-level task view. Presenting it only activates its container and finishes at once. Its
 * elements hold the element sets for the stimulus and response child views.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using TMPro;

namespace EFMatPasat
{
    public class EFMatPasatTaskView : TaskPattern.GeneralTaskView
    {
        private EFMatPasatTaskViewElements _elements {
            get { return Elements as EFMatPasatTaskViewElements; }
        }
        
        private EFMatPasatTaskViewConfig _config {
            get { return Config as EFMatPasatTaskViewConfig; }
        }

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            return false; // This task is done presenting
        }
    }

    public class EFMatPasatTaskViewConfig : TaskPattern.ITaskViewConfig
    {
    }

    /// <summary>
    /// Scene references assigned on a GameObject; the class is a MonoBehaviour so it can be
    /// attached there.
    /// </summary>
    public class EFMatPasatTaskViewElements : MonoBehaviour, TaskPattern.ITaskViewElements
    {
        public Transform container;
        public EFMatPasatStimulusViewElements stimulusViewElements;
        public EFMatPasatResponseViewElements responseViewElements;
    }
}
