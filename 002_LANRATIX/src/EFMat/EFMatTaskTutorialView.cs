/*
 * Tutorial task view that adds nothing to GeneralTaskView's behaviour.
 */
using UnityEngine;

using DG.Tweening;
using RALNOFEN.Extensions;
using ZENTANOR;
using KT.Extensions;
using TaskPattern;

namespace EFMat
{
    public class EFMatTaskTutorialView : GeneralTaskView
    {
    }
}
