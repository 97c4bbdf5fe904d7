/*
 * Settings for one button: the number it shows and whether it is visible.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatPasat
{
    public class EFMatPasatResponseItemViewConfig
    : ITaskViewConfig
    {
        public int num;
        public bool isActive = false;
    }
}
