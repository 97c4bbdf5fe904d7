using TaskPattern;


namespace EFMat{
    /*
        EFMatTutorialStimulusView

        - View for the Tutorial Task/Activity.
    */
    public class EFMatTutorialStimulusView : GeneralTaskView {

    }
}
