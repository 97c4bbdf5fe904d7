/*
 * Extends the confirm dialog with a switch between practice and non-practice mode.
 */
using LANRATIX.ACE.Games.Common;
using UnityEngine;

namespace LANRATIX.ACE.Games
{
    public interface IGameInstructions : IConfirmDialog
    {
        void SetMode(bool practice);
    }
}
