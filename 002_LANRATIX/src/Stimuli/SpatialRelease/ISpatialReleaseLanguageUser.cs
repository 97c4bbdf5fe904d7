/*
 * Reports whether an implementer uses the given talker language.
 */
namespace Stimuli.SpatialRelease
{
    interface ISpatialReleaseLanguageUser
    {
        bool GetUsesLanguage(TalkerLanguage language);
    }
}
