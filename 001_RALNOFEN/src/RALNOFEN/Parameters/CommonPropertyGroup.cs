/*
 * Works entirely by reflection over the layout that PropertyGroupLayout.Of gives for the runtime
 * type. InitializeProperties puts in defaults, and BuildPartialPropertyGroup links an existing
 * tree to its parents and fills in missing children. Serialize and Deserialize map the group to a
 * LightJson object, and Internal_GetSerializedData adds the type key a parent needs to recreate
 * the right class. Deserialize resets everything to defaults first, so keys missing from the data
 * end with defaults rather than earlier values.
 */
using System;
using System.Collections;
using LightJson;

namespace RALNOFEN.Parameters
{
    // A group of parameters described by attributes:
    //  - class attributes (BoolDisplay, IntFieldDisplay...) give each field key its label and default value;
    //  - [DisplayInputField(key)] properties hold the input values, [DisplayInputFieldKey(key)] strings name script
    //    variables that override them (see InitializeParameters);
    //  - [OutputField(key)] properties hold results, written to the variable that [DisplayOutputFieldKey(key)] names;
    //  - [AppendSelection] properties hold one child group, [PropertyGroupList] properties a list of them.
    // Saved data: each input under its key (its variable name under key + "Key"), each output variable name under
    // its key, each child group under the property name with the key of its type under "Type".
    public abstract class CommonPropertyGroup : IPropertyGroup
    {
        internal const string TypeKey = "Type";
        protected const ChoiceRenderingModifier StandardChoiceRendering = ChoiceRenderingModifier.Default;

        private IPropertyGroup parent;
        private string itemTitle;

        public string ItemTitle
        {
            get
            {
                PropertyGroupLayout layout = PropertyGroupLayout.Of(GetType());
                // When the layout names a title property the title lives there, otherwise in the
                // private itemTitle field. Serialize and Deserialize follow the same split.
                return layout.ItemTitleProperty != null ? layout.ItemTitleProperty.GetValue(this) as string : itemTitle;
            }
            set
            {
                PropertyGroupLayout layout = PropertyGroupLayout.Of(GetType());
                if (layout.ItemTitleProperty != null)
                {
                    layout.ItemTitleProperty.SetValue(this, value);
                }
                else
                {
                    itemTitle = value;
                }
            }
        }

        public IPropertyGroup GetParent()
        {
            return parent;
        }

        public void SetParent(IPropertyGroup parent)
        {
            this.parent = parent;
        }

        void IPropertyGroup.InitializeProperties()
        {
            PropertyGroupLayout layout = PropertyGroupLayout.Of(GetType());
            foreach (PropertyGroupLayout.Field field in layout.Inputs)
            {
                if (field.Display != null)
                {
                    // Defaults come from the class attributes, converted to the property's type,
                    // so FixedCollectionAlgorithm.Trials starts at the 5 its IntFieldDisplay
                    // gives.
                    field.Property.SetValue(this, ParameterValues.Convert(field.Display.DefaultValue, field.Property.PropertyType));
                }
                field.KeyProperty?.SetValue(this, "");
            }
            foreach (PropertyGroupLayout.Field field in layout.Outputs)
            {
                // An output's variable name defaults to the display's default when that is a
                // string, otherwise to empty.
                field.KeyProperty?.SetValue(this, field.Display?.DefaultValue as string ?? "");
            }
            // A title already set is kept; only null becomes empty.
            if (layout.ItemTitleProperty != null && ItemTitle == null)
            {
                ItemTitle = "";
            }
            foreach (PropertyGroupLayout.Child child in layout.Children)
            {
                // Only list children are created here, empty. A missing single child group stays
                // null until BuildPartialPropertyGroup or Deserialize deals with it.
                if (child.ItemType != null && child.Property.GetValue(this) == null)
                {
                    child.Property.SetValue(this, Activator.CreateInstance(child.Property.PropertyType));
                }
            }
        }

        void IPropertyGroup.BuildPartialPropertyGroup()
        {
            foreach (PropertyGroupLayout.Child child in PropertyGroupLayout.Of(GetType()).Children)
            {
                object value = child.Property.GetValue(this);
                if (child.ItemType != null)
                {
                    if (value == null)
                    {
                        child.Property.SetValue(this, Activator.CreateInstance(child.Property.PropertyType));
                        continue;
                    }
                    // Each item must be an IPropertyGroup, otherwise the cast in foreach throws
                    // InvalidCastException. Each item gets this group as parent and is completed
                    // in turn.
                    foreach (IPropertyGroup item in (IList)value)
                    {
                        item.SetParent(this);
                        item.BuildPartialPropertyGroup();
                    }
                }
                else if (value is IPropertyGroup group)
                {
                    group.SetParent(this);
                    group.BuildPartialPropertyGroup();
                }
                else
                {
                    // This branch covers a null value as well as any value that is not an
                    // IPropertyGroup.
                    this.ConstructNewInternalPropertyGroup(child.Property);
                }
            }
        }

        public virtual JsonObject Serialize()
        {
            PropertyGroupLayout layout = PropertyGroupLayout.Of(GetType());
            var data = new JsonObject();
            foreach (PropertyGroupLayout.Field field in layout.Inputs)
            {
                data[field.Key] = ParameterValues.ToJson(field.Property.GetValue(this));
                if (field.KeyProperty != null)
                {
                    // The variable name goes under the input's key plus "Key", e.g. "Trials" and
                    // "TrialsKey".
                    data[field.Key + "Key"] = field.KeyProperty.GetValue(this) as string ?? "";
                }
            }
            foreach (PropertyGroupLayout.Field field in layout.Outputs)
            {
                if (field.KeyProperty != null)
                {
                    // Outputs without a key property are not saved at all. What gets stored is the
                    // variable name, not the output value.
                    data[field.Key] = field.KeyProperty.GetValue(this) as string ?? "";
                }
            }
            if (layout.ItemTitleProperty != null)
            {
                // With a title property the title is always written, even when empty. Without one
                // it is written under "ItemTitle" only when non-empty.
                data[layout.ItemTitleKey] = ItemTitle ?? "";
            }
            else if (!string.IsNullOrEmpty(itemTitle))
            {
                data[nameof(ItemTitle)] = itemTitle;
            }
            foreach (PropertyGroupLayout.Child child in layout.Children)
            {
                data[child.Property.Name] = ParameterValues.ToJson(child.Property.GetValue(this));
            }
            return data;
        }

        public virtual void Deserialize(JsonObject data)
        {
            ((IPropertyGroup)this).InitializeProperties();

            // Only keys present in the data overwrite the defaults just set by
            // InitializeProperties.
            PropertyGroupLayout layout = PropertyGroupLayout.Of(GetType());
            foreach (PropertyGroupLayout.Field field in layout.Inputs)
            {
                if (data.ContainsKey(field.Key))
                {
                    field.Property.SetValue(this, ParameterValues.FromJson(data[field.Key], field.Property.PropertyType));
                }
                if (field.KeyProperty != null && data.ContainsKey(field.Key + "Key"))
                {
                    // A null string from the data is stored as empty, so this key property does
                    // not hold null after loading it.
                    field.KeyProperty.SetValue(this, data[field.Key + "Key"].AsString ?? "");
                }
            }
            foreach (PropertyGroupLayout.Field field in layout.Outputs)
            {
                if (field.KeyProperty != null && data.ContainsKey(field.Key))
                {
                    field.KeyProperty.SetValue(this, data[field.Key].AsString ?? "");
                }
            }
            if (layout.ItemTitleProperty != null)
            {
                if (data.ContainsKey(layout.ItemTitleKey))
                {
                    ItemTitle = data[layout.ItemTitleKey].AsString;
                }
            }
            else if (data.ContainsKey(nameof(ItemTitle)))
            {
                itemTitle = data[nameof(ItemTitle)].AsString;
            }
            foreach (PropertyGroupLayout.Child child in layout.Children)
            {
                JsonValue childData = data[child.Property.Name];
                if (child.ItemType != null)
                {
                    // A list child is always replaced by a fresh list. Data that is not an array
                    // leaves it empty, and each item is recreated from its own object through the
                    // child's choices.
                    var list = (IList)Activator.CreateInstance(child.Property.PropertyType);
                    if (childData.IsJsonArray)
                    {
                        foreach (JsonValue itemData in childData.AsJsonArray)
                        {
                            list.Add(PropertyGroupExtensions.CreateGroup(this, child.Choices, itemData.AsJsonObject));
                        }
                    }
                    child.Property.SetValue(this, list);
                }
                else if (childData.IsJsonObject)
                {
                    this.DeserializeInternalPropertyGroup(child.Property, childData.AsJsonObject);
                }
                else
                {
                    // Single-child data that is not a JSON object takes the same path as a missing
                    // child in BuildPartialPropertyGroup.
                    this.ConstructNewInternalPropertyGroup(child.Property);
                }
            }
        }

        public JsonObject Internal_GetSerializedData()
        {
            var data = new JsonObject();
            // The type key is added first, so an entry named "Type" from Serialize would overwrite
            // it through the indexer.
            data.Add(TypeKey, PropertyGroupLayout.ChoiceKey(GetType()));
            foreach (var pair in Serialize())
            {
                data[pair.Key] = pair.Value;
            }
            return data;
        }
    }
}
