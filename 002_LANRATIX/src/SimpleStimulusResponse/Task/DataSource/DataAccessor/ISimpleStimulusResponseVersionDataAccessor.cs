/*
 * Gives one version of a task: its trials, resources and labels as JSON, plus the downloaded
 * images, audio streams and video file paths, each looked up by a string key.
 */
using System.Collections.Generic;
using LightJson;
using RALNOFEN.Audio;
using UnityEngine;

namespace SimpleStimulusResponse.Task.DataSource.DataAccessor
{
    public interface ISimpleStimulusResponseVersionDataAccessor : ISimpleStimulusResponseDataAccessor
    {
        JsonObject TrialsJson { get; }
        JsonObject ResourcesJson { get; }
        JsonObject LabelsJson { get; }

        Dictionary<string, Texture2D> DownloadedImages { get; }
        Dictionary<string, IBGCStream> DownloadedAudio { get; }
        Dictionary<string, string> DownloadedVideoPaths { get; }
    }
}
