/*
 * Record of one player action in a row: what was done, where, which stimulus was chosen, timings,
 * and whether the choice was a target.
 */
namespace EFMatCancellation
{
    public class EFMatCancellationActionOutput
    {
        public ActionCode action;
        public int characterPosition;
        public int selectedStim;
        public int itemsProcessedSinceLastAction;

        public double timeSinceLastSelectionOrRowStart;

        public bool selectionIsTarget;
        public double timeOfAction;

        public enum ActionCode
        {
            ButtonPress = 1,

            NextPress = 8,
            TimeOut = 9,

            MAX = 10
        }
    }
}
