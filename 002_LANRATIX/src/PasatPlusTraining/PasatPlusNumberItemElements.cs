/*
 * Groups a number item's text label and platform image for assignment in the inspector.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PasatPlusTraining {

public class PasatPlusNumberItemElements : MonoBehaviour
{
    public TMP_Text label;
    public Image platform;
}

}
