/*
 * Names sprites for correct, unanswered and incorrect results, sends answer feedback, and toggles
 * visibility.
 */
using UnityEngine;

namespace LANRATIX.ACE.Games
{
    public interface IFixationController
    {
        string CorrectSprite { get; }

        string UnansweredSprite { get; }

        string IncorrectSprite { get; }

        /// <summary>
        /// Duration defaults to 0.4 when omitted.
        /// </summary>
        void SendFeedback(GenericGame.AnswerResult result, float duration = 0.4f);

        void SetVisible(bool visible);
    }
}
