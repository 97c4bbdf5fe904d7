/*
 * Response view that reads its elements as the EFMatPasatPlus response elements; AddListeners only
 * calls the empty RemoveListeners.
 */
using UnityEngine;

namespace EFMatPasatPlus
{
	public class EFMatPasatPlusResponseView : TaskPattern.GeneralTaskResponseView
	{
		private EFMatPasatPlusResponseViewElements _elements { get {return this.Elements as EFMatPasatPlusResponseViewElements; } }

		protected override void AddListeners()
		{
			this.RemoveListeners();
		}

		protected override void RemoveListeners()
		{

		}
	}
}
