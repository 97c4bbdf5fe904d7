/*
 * Serializable record of one quiz question: its text, its answer strings, an int CorrectAnswer, a
 * picture number and a fact message, all set by the constructor.
 */
using UnityEngine;

[System.Serializable]

//For each Question and Answer.
public class QandA
{
    public string Question;
    public string[] Answer;
    public int CorrectAnswer;
    public int pictureNumber;
    public string factMessage;
    
    public QandA(string Question, string[] Answer, int CorrectAnswer, string factMessage, int pictureNumber){
        this.Question = Question;
        this.Answer = Answer;
        this.CorrectAnswer = CorrectAnswer;
        this.factMessage = factMessage;
        this.pictureNumber = pictureNumber;
    }
}
