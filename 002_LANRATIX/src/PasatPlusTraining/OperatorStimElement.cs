/*
 * Holds a serialized reference to an operator's text label, set in the scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PasatPlusTraining {

public class OperatorStimElement : MonoBehaviour
{
    [SerializeField] private TMP_Text label;
}

}
