/*
 * Scene component holding the engine the controller starts.
 */
using UnityEngine;

public class MagnitudeComparisonControllerViewElements : MonoBehaviour
{
    public MagnitudeComparisonEngine tempTaskEngine;
}
