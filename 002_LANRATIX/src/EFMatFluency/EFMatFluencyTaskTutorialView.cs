/*
 * Fluency task tutorial view that runs the base presentation and always returns false from
 * DoPresent, whatever the base returned.
 */
using RALNOFEN.Audio;
using RALNOFEN.UI.Transitions;
using EFMat;
using TaskPattern;

namespace EFMatFluency
{
    public class EFMatFluencyTaskTutorialView : EFMatTaskTutorialView
    {
        private EFMatFluencyTaskTutorialViewElements _elements => Elements as EFMatFluencyTaskTutorialViewElements;
        private EFMatFluencyTaskTutorialViewConfig _config => Config as EFMatFluencyTaskTutorialViewConfig;
        
        protected override bool DoPresent()
        {
            base.DoPresent();
            return false;
        }
    }
}
