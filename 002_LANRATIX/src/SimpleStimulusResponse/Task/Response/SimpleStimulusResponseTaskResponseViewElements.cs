/*
 * Adds the response items, which are matched to labels by index, and the spacer that shows and
 * positions them.
 */
using System.Collections.Generic;
using TaskPattern;

namespace SimpleStimulusResponse.Task.Response
{
    public class SimpleStimulusResponseTaskResponseViewElements : GeneralTaskResponseViewElements
    {
        public List<SimpleStimulusResponseTaskResponseItemViewElements> responseItems;
        public SimpleStimulusResponseTaskResponseItemViewSpacer viewSpacer;
    }
}
