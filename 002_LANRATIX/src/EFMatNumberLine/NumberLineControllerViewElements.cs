/*
 * Scene reference to the engine that NumberLineController starts.
 */
using Stacks;
using UnityEngine;

namespace EFMatNumberLine
{
    public class NumberLineControllerViewElements : MonoBehaviour
    {
        public NumberLineEngine tempTaskEngine;
    }
}
