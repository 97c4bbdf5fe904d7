/*
 * A plain data record for one arithmetic trial: two operands, the operator symbol and the
 * precomputed answer.
 */
using RALNOFEN.Extensions;
using UnityEngine;

namespace EFMatFluency
{
	public class EFMatFluencyDatasetItem
	{
	    public string operationSymbol;
	    public int num1;
	    public int num2;
	    public int answer;
	}
}
