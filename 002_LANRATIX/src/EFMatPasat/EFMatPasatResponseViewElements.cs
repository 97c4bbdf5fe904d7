/*
 * Scene references for the response view: the ordered button elements, whose order fixes their
 * numbers, and the layout that places them.
 */
using System.Collections.Generic;
using UnityEngine;
using TaskPattern;

namespace EFMatPasat
{
	public class EFMatPasatResponseViewElements
    : GeneralTaskResponseViewElements
    {
        public List<EFMatPasatResponseItemViewElements> buttons;
        public EFMatPasatResponseItemViewLayout layout;
    }
}
