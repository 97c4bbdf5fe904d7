/*
 * Base class for fluency datasets; it keeps a list of arithmetic trials and their Count.
 * Subclasses fill Trials in CreateTrials, usually by passing strings such as "3x7" through
 * NumberSetItemToTrial. That method finds the operator, splits out the two operands, parses them
 * and computes the answer with Answer. TrialAtIndex then returns the stored trials by position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EFMatFluency
{
    public class EFMatFluencyDataset
    {
        System.Random rand = new System.Random ();

        public int Count { get; protected set; }
        protected List<EFMatFluencyDatasetItem> Trials { get; set; }

        private EFMatFluencyDatasetConfig Config { get; set; }

        public virtual EFMatFluencyDataset CreateTrials()
        {
            Trials = new List<EFMatFluencyDatasetItem>();
            // Count starts at 0, so this loop adds nothing unless Count was set beforehand; with
            // Count 3 it would add 0+1, 1+1 and 2+1.
            for (int i = 0; i < Count; i++)
            {

                Trials.Add(new EFMatFluencyDatasetItem()
                {
                    operationSymbol = "+",
                    num1 = i,
                    num2 = 1,
                    answer = Answer( i, 1, "+" )
                });

            }

            return this;
        }

        public virtual EFMatFluencyDatasetItem TrialAtIndex( int index )
        {
            // There is no bounds check here; the List indexer throws ArgumentOutOfRangeException
            // outside 0..Count-1.
            return Trials[ index ];
        }

        /// <summary>
        /// Worked example: "12÷4" gives the symbol "÷", parts "12" and "4", and answer 3.
        /// </summary>
        protected EFMatFluencyDatasetItem NumberSetItemToTrial ( string numbersetItem )
        {
            string operationSymbol = OpertationSymbol ( numbersetItem );

            string[] nums = numbersetItem.Split( operationSymbol );
            int num1 = IntFromNumString(nums[ 0 ] );
            int num2 = IntFromNumString( nums[ 1 ] );

            return new EFMatFluencyDatasetItem()
            {
                operationSymbol = operationSymbol,
                num1 = num1,
                num2 = num2,
                answer = Answer( num1, num2, operationSymbol ),
            };
        }

        private string OpertationSymbol( string numbersetItem )
        {
            // "-" is tested first, then "+", "x" and "÷"; an item that contains several of these
            // symbols takes the first match in that order.
            if ( numbersetItem.Contains ( "-" ))
            {
                return "-";
            }
            else
            if ( numbersetItem.Contains ( "+" ))
            {
                return "+";
            }
            else
            if ( numbersetItem.Contains ( "x" ))
            {
                return "x";
            }
            else
            if ( numbersetItem.Contains ("÷" ))
            {
                return "÷";
            }

            // An empty string means no known operator was found, so Answer later returns -1 for
            // this item.
            return "";
        }

        protected int Answer( int num1, int num2, string operationSymbol )
        {
            if ( "+" == operationSymbol )
            {
                return num1 + num2;
            }
            else
            if ( "-" == operationSymbol )
            {
                return num1 - num2;
            }
            else
            if ( "x" == operationSymbol )
            {
                return num1 * num2;
            }
            else
            if ( "÷" == operationSymbol )
            {
                // Integer division truncates, so 7÷2 gives 3; a num2 of 0 throws
                // DivideByZeroException.
                return num1 / num2;
            }

            return -1;
        }

        private int IntFromNumString ( string numString )
        {
            int num = -1;
            try
            {
                num = int.Parse( numString );
            }
            catch ( System.FormatException )
            {
                Debug.LogError ( "[EFMatFluencyDataset] Can not parse numString: " + numString + "\n" );
            }

            return num;
        }
    }
}
