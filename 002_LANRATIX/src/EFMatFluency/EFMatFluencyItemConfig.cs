/*
 * Holds the values for one on-screen stimulus. The item configurator fills num1, num2 and
 * operation; duration defaults to 1.
 */
using RALNOFEN.Extensions;
using TaskPattern;

namespace EFMatFluency
{
	public class EFMatFluencyItemConfig
	{
	    public int      num1;
	    public int      num2;
	    public string   operation;

        public int      previousCueNumber;
        public int      currentCueNumber;

        public int      sum;
        public int      minSum;
        public int      maxSum;
        public float    duration = 1;
    }
}
