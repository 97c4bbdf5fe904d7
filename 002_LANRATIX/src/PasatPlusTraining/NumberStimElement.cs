/*
 * Holds references to one number's text label and its platform image, wired in the scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PasatPlusTraining {

public class NumberStimElement : MonoBehaviour
{
    [SerializeField] public TMP_Text label;
    [SerializeField] public Image platform;
}

}
