/*
 * Adds nothing to GeneralTaskTrial; it gives the fluency task its own trial type.
 */
using RALNOFEN.Audio;
using RALNOFEN.Audio.Synthesis;
using RALNOFEN.Core;
using RALNOFEN.Core.Notifications;
using RALNOFEN.Experiment;
using RALNOFEN.Study.Data;
using Experiment.Session;
using TaskPattern;
using UnityEngine;

namespace EFMatFluency
{
    public class EFMatFluencyTaskTrial : GeneralTaskTrial
    {
    }
}
