namespace ACT.WordList
{
    // The fixed orders of the word list to learn (WordListPicker), or the stage's own words
    public enum WordOrderType
    {
        Order1,
        Order2,
        Order3,
        Custom
    }

    // The fixed orders of the recognition list (the learned words among others), or the stage's own words
    public enum RecognitionWordOrderType
    {
        Order1,
        Order2,
        Custom
    }
}
