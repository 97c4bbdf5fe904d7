using UnityEngine;

namespace TaskPattern
{
    // Basically, will not animate automatically or respond to input.
    // Can also show "you selected nothing"...
    public class DefaultGeneralTaskResponseView : GeneralTaskView
    {
        
    }
}
