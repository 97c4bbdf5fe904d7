/*
 * Declares a callback type taking one Vector2 argument named direction.
 */
using UnityEngine;

namespace LANRATIX.ACE.Core
{
    public delegate void DashEvent(Vector2 direction);
}
