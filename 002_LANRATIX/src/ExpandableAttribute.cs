/// <summary>
/// Deriving from PropertyAttribute lets Unity editor property drawers target fields marked with it.
/// </summary>
public class ExpandableAttribute : UnityEngine.PropertyAttribute
{
    /* ExpandableAttribute does not have any special code
     * It is used as an attribute in e.g. [Expandable] ScriptableObject scriptableObject;
     */
}
