/*
 * Responder output extended with the tapped button index: 0 for response A, 1 for response B, or
 * -1 on timeout.
 */
using EFMatCongruency;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerResponderOutput : EFMatCongruencyResponderOutput
    {
        public int tappedIndex;
    }
}
