/*
 * The trial type for this task; it adds nothing to the general trial it inherits.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatPasat {
    public class EFMatPasatTaskTrial : GeneralTaskTrial {}
}
