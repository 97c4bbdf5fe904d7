/*
 * Empty view type for a single response item; it adds nothing to the general task view.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerResponseItemView : GeneralTaskView
    {
        
    }
}
