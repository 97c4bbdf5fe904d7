// A downloadable stimulus module. Each _EN/_SP pair is adjacent, English first: callers get the language by
// subtracting the _EN value.
public enum ModuleType
{
    CoordinateResponse_EN,
    CoordinateResponse_SP,
    DichoticSentences_EN,
    DichoticSentences_SP,
    Digits_EN,
    Digits_SP,
    TENoise,
    ACT,
    AVDAT_EN,
    AVDAT_SP,
    LetterNumber,
    ER40,
    KnowledgeBuilder
}
