/*
 * Element sets for the UFO intro. The view elements add a sequence list, searched by id in
 * EFmatUFOTaskIntroView, and a mock-trial sequence; the panel elements add their own sequence
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using TMPro;

using ZENTANOR;

namespace EFMat
{
    public class EFmatUFOTaskIntroViewElements : EFmatTaskIntroViewElements
    {
        public List<TKeyframeSequence> sequences;
        public TKeyframeSequence showMockTrialSequence;
    }

    public class EFMatUFOTaskIntroPanelViewElements : EFMatTaskIntroPanelViewElements
    {
        public List<TKeyframeSequence> sequences;
    }
}
