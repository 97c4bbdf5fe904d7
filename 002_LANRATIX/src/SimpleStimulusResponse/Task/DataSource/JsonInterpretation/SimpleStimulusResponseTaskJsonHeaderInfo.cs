/*
 * Plain holder for the study name, the header's version list, and the version chosen at load time.
 */
using LightJson;

namespace SimpleStimulusResponse.Task.DataSource.JsonInterpretation
{
    public class SimpleStimulusResponseTaskJsonHeaderInfo
    {
        public string study;
        public JsonArray availableVersions;
        public string usingVersionName;
    }
}
