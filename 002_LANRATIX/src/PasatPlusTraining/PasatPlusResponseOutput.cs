/*
 * Extends the general response output with the number the participant chose.
 */
using EFMGeneralTask.Response;

namespace PasatPlusTraining {

public class PasatPlusResponseOutput : GeneralResponseOutput
{
    public int selectedNumber;
}

}
