/*
 * Handles a click on one quiz answer: it colours this object's Image green or red depending on
 * isCorrect, then reports the result to the assigned QuizManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnswerScript : MonoBehaviour
{
    public bool isCorrect = false;
    public QuizManager quizManager;
    public Color startColor;
    void Start()
    {
    }

    public void Answer() {
        if (isCorrect)
        {
            Debug.Log("Correct Answer");
            GetComponent<Image>().color = Color.green;
            quizManager.correct();
        }
        else{
            Debug.Log("Wrong Answer");
            GetComponent<Image>().color = Color.red;
            quizManager.wrong();
        }
        }
}
