// Stand-in for the absent stimulus-module libraries and their download back-ends (CRM talkers, dichotic sentences,
// digits, AVDAT, TEN noise, letter-number and ER40 media): no module is held on this machine, so none is available and a
// download is refused with the error the user-ID menu already reports.
using System;
using System.Threading.Tasks;

namespace Stimuli.SpatialRelease
{
    public static class SpatialReleaseLibrary
    {
        public static Task DownloadCRMTalker(Talker talker, TalkerLanguage language) => AbsentModules.Refuse("CRM talker " + talker);
        public static bool GetCRMTalkerAvailable(Talker talker, TalkerLanguage language) => false;
    }
}

namespace Stimuli.DichoticSentences
{
    public enum SentenceLanguage { English, Spanish }

    public static class DichoticSentencesLibrary
    {
        public static Task DownloadDichoticSentences(SentenceLanguage language) => SpatialRelease.AbsentModules.Refuse("dichotic sentences");
        public static bool GetDichoticSentencesAvailable(SentenceLanguage language) => false;
    }
}

namespace AVDAT
{
    public enum AVDATLanguage { English, Spanish }

    public static class AVDATLibrary
    {
        public static Task DownloadAVDATAudio(AVDATLanguage language) => Stimuli.SpatialRelease.AbsentModules.Refuse("AVDAT audio");
        public static bool GetAVDATAudioAvailable(AVDATLanguage language) => false;
    }
}

namespace Stimuli.DigitSequence
{
    public static class DigitSequenceLibrary
    {
        public static Task DownloadDigits(AVDAT.AVDATLanguage language) => SpatialRelease.AbsentModules.Refuse("digits");
        public static bool GetDigitsAvailable(AVDAT.AVDATLanguage language) => false;
    }
}

namespace Stimuli.PreBuiltNoise
{
    public static class PreBuiltNoiseLibrary
    {
        public static Task DownloadTEN() => SpatialRelease.AbsentModules.Refuse("TEN noise");
        public static bool GetTENAvailable() => false;
    }
}

namespace Stimuli.LetterNumber
{
    public enum LetterNumberGender { Male, Female }

    public static class LetterNumberLibrary
    {
        public static Task DownloadLetterNumberAudio() => SpatialRelease.AbsentModules.Refuse("letter-number audio");
        public static bool GetLetterNumberAudioAvailable(LetterNumberGender gender) => false;
    }
}

namespace Stimuli.ER40
{
    public static class ER40Library
    {
        public static Task DownloadER40Stimuli() => SpatialRelease.AbsentModules.Refuse("ER40 stimuli");
        public static bool GetStimuliAvailable() => false;
    }
}

namespace Stimuli.SpatialRelease
{
    internal static class AbsentModules
    {
        internal static Task Refuse(string module) =>
            Task.FromException(new InvalidOperationException("The " + module + " module is not available on this machine."));
    }
}
