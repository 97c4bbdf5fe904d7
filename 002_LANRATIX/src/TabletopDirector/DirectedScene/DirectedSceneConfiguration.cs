namespace TabletopDirector.DirectedScene
{
    // Named only by an alias of EFMatMagnitudeRemedialTaskBuilder
    public class DirectedSceneConfiguration
    {
    }
}
