using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LightJson;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Exceptions;

namespace Stimuli
{
    // Where a battery file is kept (see Serialization.BatterySerialization)
    public enum BatteryFolder
    {
        // The batteries of this device
        Standard,
        // The batteries of the current study user
        User
    }

    // A named list of stages. Its file:
    //  { "Name": "...", "Description": "...", "Stages": [ { "Type": "<stage key>", ...the stage's fields... } ] }
    // where each stage is saved as CommonPropertyGroup saves a group among choices: its key (the serialization key of
    // its PropertyChoiceTitle, or its class name) under "Type", beside its own fields.
    public class BatteryInfo
    {
        public string Name { get; }
        public string Description { get; }
        public BatteryFolder Folder { get; }
        public List<BatteryStageInfo> Stages { get; }
        public int StageCount => Stages.Count;

        public BatteryInfo(string name, BatteryStageInfo stage)
            : this(name, "", new[] { stage })
        {
        }

        public BatteryInfo(string name, string description, IEnumerable<BatteryStageInfo> stages)
        {
            Name = name;
            Description = description ?? "";
            Folder = BatteryFolder.Standard;
            Stages = new List<BatteryStageInfo>(stages);
        }

        public BatteryInfo(JsonObject data, BatteryFolder folder)
        {
            Name = data["Name"].AsString ?? "";
            Description = data["Description"].AsString ?? "";
            Folder = folder;
            Stages = new List<BatteryStageInfo>();
            JsonArray stages = data["Stages"].AsJsonArray;
            if (stages == null)
            {
                return;
            }
            foreach (JsonValue stageData in stages)
            {
                Stages.Add(DeserializeStage(stageData.AsJsonObject, Name));
            }
        }

        public JsonObject Serialize()
        {
            var stages = new JsonArray();
            foreach (BatteryStageInfo stage in Stages)
            {
                stages.Add(stage.Internal_GetSerializedData());
            }
            return new JsonObject()
                .Add("Name", Name)
                .Add("Description", Description)
                .Add("Stages", stages);
        }

        private static Type[] stageTypes;

        // Every kind of stage that a battery can hold
        private static Type[] StageTypes
        {
            get
            {
                if (stageTypes == null)
                {
                    stageTypes = typeof(BatteryStageInfo).Assembly.GetTypes()
                        .Where(t => typeof(BatteryStageInfo).IsAssignableFrom(t) && !t.IsAbstract
                            && !typeof(ISubmitBatteryStageOverride).IsAssignableFrom(t))
                        .ToArray();
                }
                return stageTypes;
            }
        }

        private static BatteryStageInfo DeserializeStage(JsonObject data, string batteryName)
        {
            if (data == null)
            {
                throw new ParameterizedCompositionException("A stage is not a JSON object", batteryName);
            }
            string key = data[CommonPropertyGroup.TypeKey].AsString;
            Type type = PropertyGroupLayout.FindChoice(StageTypes, key);
            if (type == null)
            {
                throw new ParameterizedCompositionException($"Unknown stage type \"{key}\"", batteryName);
            }
            var stage = (BatteryStageInfo)Activator.CreateInstance(type, true);
            stage.Deserialize(data);
            return stage;
        }
    }
}
