/*
 * Typed responder config that the responder casts to in order to read its timing settings.
 */
using TaskPattern;

namespace SimpleStimulusResponse.Task.Response
{
    public class SimpleStimulusResponseTaskResponderConfig : GeneralTaskResponderConfig
    {
    }
}
