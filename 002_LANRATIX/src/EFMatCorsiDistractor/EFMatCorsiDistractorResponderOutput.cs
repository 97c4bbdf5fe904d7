/*
 * Holds one trial's responder result; the responder fills timedOut, responseTime and
 * firstClickTime, and the last two are Epoch.Time stamps.
 */
using System.Collections.Generic;
using TaskPattern;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorResponderOutput : GeneralTaskResponderOutput
    {
        public bool timedOut;

        public int clearCount;

        public double responseTime;

        public double responseStart;

        public List<int> tappedButtons;

        public List<(int, int, bool, double, double)> actionLog;
        public double firstClickTime;
    }
}
