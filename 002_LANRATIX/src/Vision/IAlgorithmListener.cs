using UnityEngine;

namespace Vision
{
    /// <summary>
    /// A Simple Interface that allows for getting an input from a listener.
    /// Implemented by TrialManagers typically
    /// </summary>
    public interface IAlgorithmListener
    {
        //Presented with a New Value
        void AdjustParameter(float newValue);

        //Termination of the Adaptive Algorithm.
        //No test should be generated when this is called
        void NoAdjustment();
        //The Initial Value for a given Parameter
        float GetParameterStartValue();
    }
}
