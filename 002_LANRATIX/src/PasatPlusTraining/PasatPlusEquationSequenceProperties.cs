/*
 * Plain data for one equation: two operands, their answer and a meteorite flag.
 */
using UnityEngine;

namespace PasatPlusTraining {
public class PasatPlusEquationSequenceProperties
{
    public bool isShowMeteorite;
    public int num1;
    public int num2;
    public int numAnswer;
}

}
