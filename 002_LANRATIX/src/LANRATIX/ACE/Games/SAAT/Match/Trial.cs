/*
 * A SAAT trial that stores its answer as an integer ID exposed as PlayerAnswer. The trial is
 * correct when pressing matches the target flag, so withholding on a no-target counts as correct.
 */
using AlriDex.Utils;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Games.GenericGame;
using UnityEngine;

namespace LANRATIX.ACE.Games.SAAT.Match {
    public class Trial : BaseTrial<TrialDef>{
        public Trial() {}
        
        public PlayerAnswer PlayerAnswer {
            get { return (PlayerAnswer) PlayerAnswerID; }
            set { PlayerAnswerID = (int) value; }
        }

        public override bool IsCorrect() {
            return PlayerAnswered() == TrialDef.isTarget;
        }
    }
}
