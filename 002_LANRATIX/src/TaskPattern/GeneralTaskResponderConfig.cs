/*
 * Responder settings holding only a timing config.
 */
using UnityEngine;

namespace TaskPattern
{
    public class GeneralTaskResponderConfig : ITaskResponderConfig
    {
        public GeneralTaskTimingConfig timingConfig;
    }
}
