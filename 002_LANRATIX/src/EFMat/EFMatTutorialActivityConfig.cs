/*
 * Intro config extended with the element set the tutorial view is given.
 */
namespace EFMat
{
    public class EFMatTutorialActivityConfig : EFMatUFOTaskIntroConfig
    {
        public EFMatTutorialViewElements tutorialViewElements;
    }
}
