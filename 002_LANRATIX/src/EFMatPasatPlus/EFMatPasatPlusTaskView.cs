using UnityEngine;

namespace EFMatPasatPlus
{
	public class EFMatPasatPlusTaskView : TaskPattern.GeneralTaskView
	{
		private EFMatPasatPlusTaskViewElements _elements { get {return this.Elements as EFMatPasatPlusTaskViewElements; } }
		
		protected override bool DoPresent()
		{
			// Null-conditional, so missing elements or a missing container are skipped silently.
			this._elements?.container?.gameObject.SetActive(true);

			return false; // return true if took more than one frame
		}
	}
}
