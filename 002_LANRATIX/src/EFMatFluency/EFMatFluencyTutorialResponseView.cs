/*
 * Tutorial response view that ends the response on the first tap. The tapped button's index is
 * stored as the selected button and ResponseDone runs, with no digit entry.
 */
using ResponderCue;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatFluency
{
    public class EFMatFluencyTutorialResponseView : GeneralTaskResponseView
    {
        protected override bool DoPresent()
        {
            bool ret = base.DoPresent();
            Debug.Log("[EFMatFluencyTutorialResponseView] DoPresent\n");
            return ret;
        }
        protected override void TappedButton(int index)
        {
            Debug.Log(string.Format("[EFMatFluencyTutorialResponseView] TappedButton - index: {0}, ViewEventHandler: {1}\n", index.ToString(), ViewEventHandler));
            _selectedButtonNum = index;
            ResponseDone();
        }
    }
}
