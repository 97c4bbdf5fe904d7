/*
 * Tutorial response view that records the tapped index and ends the response at once, without
 * disabling buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;

namespace EFMatPasat
{
    public class EFMatPasatTutorialResponseView : GeneralTaskResponseView
    {
        protected override bool DoPresent()
        {
            var result = base.DoPresent();

            Debug.Log("[EFMatPasatTutorialResponseView] DoPresent\n");

            return result;
        }

        protected override void TappedButton(int index)
        {
            Debug.Log($"[EFMatPasatTutorialResponseView] TappedButton - index: {index.ToString()}, ViewEventHandler: {ViewEventHandler}\n");

            // Stored before ResponseDone so that the response reports this index.
            _selectedButtonNum = index;

            ResponseDone();
        }
    }
}
