using LightJson;

namespace RALNOFEN.Parameters
{
    // A group of parameters: its fields are the attributed properties of the class (see CommonPropertyGroup)
    public interface IPropertyGroup
    {
        string ItemTitle { get; set; }

        IPropertyGroup GetParent();
        void SetParent(IPropertyGroup parent);

        // Sets every field of this group to the default value that its display attribute gives
        void InitializeProperties();

        // Creates the child groups that are missing (the first choice of each), down the whole tree
        void BuildPartialPropertyGroup();

        JsonObject Serialize();
        void Deserialize(JsonObject data);

        // The data of this group as it is kept inside its parent: Serialize() plus the key of its type
        JsonObject Internal_GetSerializedData();
    }
}
