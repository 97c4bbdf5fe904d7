namespace Stimuli
{
    // The kind of task that runs an audio assessment (MenuManager.InitiateTask picks its engine)
    public enum TaskType
    {
        _4I2C,
        _3I2A,
        _4I2A,
        CRMGrid,
        CRMPipes,
        SpaceRacePipes,
        REABX,
        DSI,
        DigitSequence,
        DialTask,
        YesNo,
        OpenInterval,
        CustomSelection
    }
}
