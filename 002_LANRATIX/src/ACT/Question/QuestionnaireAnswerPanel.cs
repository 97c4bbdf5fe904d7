using UnityEngine;
using UnityEngine.UI;

namespace ACT.Question
{
    // One answer of a questionnaire (QuestionTaskEngine clones it per answer); its text is sized with the others
    public class QuestionnaireAnswerPanel : MonoBehaviour
    {
        public Text text;
    }
}
