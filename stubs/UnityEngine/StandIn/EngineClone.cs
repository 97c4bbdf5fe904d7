// Stand-in for the Unity engine: Instantiate's deep clone of a hierarchy, with references inside it remapped (not a Unity name).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static partial class Engine
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> s_CopiedFields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var srcRoot = original as GameObject ?? (original as Component)?.m_GameObject;
            if (srcRoot == null) return CloneAsset(original, map);

            var root = CloneTree(srcRoot, map);
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);

            root.m_Name = srcRoot.m_Name + "(Clone)";
            var src = srcRoot.m_Transform;
            var tr = root.m_Transform;
            if (parent != null)
            {
                tr.m_Parent = parent;
                parent.m_Children.Add(tr);
            }
            if (position.HasValue)
            {
                tr.position = position.Value;
                tr.rotation = rotation.Value;
            }
            else if (parent != null && worldSpace)
            {
                tr.position = src.position;
                tr.rotation = src.rotation;
            }
            root.m_ActiveSelf = srcRoot.m_ActiveSelf;
            if (root.activeInHierarchy) Activate(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var st = src.m_Transform;
            var go = st is RectTransform ? new GameObject(src.m_Name, typeof(RectTransform)) : new GameObject(src.m_Name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.hideFlags = src.hideFlags;
            var tr = go.m_Transform;
            tr.m_LocalPosition = st.m_LocalPosition;
            tr.m_LocalRotation = st.m_LocalRotation;
            tr.m_LocalScale = st.m_LocalScale;
            if (st is RectTransform sr && tr is RectTransform r)
            {
                r.anchorMin = sr.anchorMin;
                r.anchorMax = sr.anchorMax;
                r.pivot = sr.pivot;
                r.m_SizeDelta = sr.m_SizeDelta;
            }
            map[src] = go;
            map[st] = tr;
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                go.Attach(copy);
                s_Components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in st.m_Children)
            {
                var cg = CloneTree(child.m_GameObject, map);
                cg.m_ActiveSelf = child.m_GameObject.m_ActiveSelf;
                cg.m_Transform.m_Parent = tr;
                tr.m_Children.Add(cg.m_Transform);
            }
            return go;
        }

        static Object CloneAsset(Object original, Dictionary<object, object> map)
        {
            Object copy;
            if (original is ScriptableObject && !IsStandIn(original.GetType()))
            {
                copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map);
            }
            else
            {
                copy = original.ShallowCopy();
                copy.m_InstanceID = Object.NextId();
                copy.m_Destroyed = copy.m_DestroyPending = false;
            }
            copy.m_Name = original.m_Name + "(Clone)";
            if (copy is ScriptableObject)
            {
                Send(copy, "Awake");
                Send(copy, "OnEnable");
            }
            return copy;
        }

        static bool IsStandIn(Type t) => t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name == "Plugins";

        // The fields Unity would serialize: public or [SerializeField] ones of the program's types, every field of a
        // stand-in's own types (their state is what a scene file would hold); never delegates or [NonSerialized] ones.
        static FieldInfo[] CopiedFields(Type type)
        {
            if (s_CopiedFields.TryGetValue(type, out var found)) return found;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                 && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool standIn = IsStandIn(t);
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsNotSerialized || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (standIn || (f.IsPublic && !f.IsInitOnly) || f.IsDefined(typeof(SerializeField), true) || f.IsDefined(typeof(SerializeReference), true))
                        list.Add(f);
                }
            }
            return s_CopiedFields[type] = list.ToArray();
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in CopiedFields(from.GetType()))
            {
                if (TryCopy(f.GetValue(from), map, out var v)) f.SetValue(to, v);
            }
        }

        // A value as the clone should hold it; false when Unity would not carry it over (the clone keeps its own).
        static bool TryCopy(object value, Dictionary<object, object> map, out object copy)
        {
            copy = value;
            switch (value)
            {
                // A null array, list or [Serializable] class field stays null in the clone here,
                // while Unity's serializer gives the clone an empty array or list or a new
                // instance.
                case null:
                case string _:
                    return true;
                case Object o:
                    if (map.TryGetValue(o, out var mapped)) copy = mapped;
                    return true;
                case Delegate _:
                    return false;
            }
            var type = value.GetType();
            // A struct is kept as it stands, so Object references, arrays and lists inside it
            // still point at the original's; Unity copies a [Serializable] struct field by field
            // and remaps its references into the cloned hierarchy.
            if (type.IsValueType) return true;
            // Two fields that share one plain [Serializable] instance also share one copy in the
            // clone here, while Unity, outside [SerializeReference], gives each field its own
            // copy.
            if (map.TryGetValue(value, out var done)) { copy = done; return true; }
            if (value is Array array)
            {
                var elementType = type.GetElementType();
                if (typeof(Delegate).IsAssignableFrom(elementType)) return false;
                var a = Array.CreateInstance(elementType, array.Length);
                map[value] = a;
                for (int i = 0; i < array.Length; i++) a.SetValue(Element(array.GetValue(i), map), i);
                copy = a;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                if (typeof(Delegate).IsAssignableFrom(type.GetGenericArguments()[0])) return false;
                var l = (IList)Activator.CreateInstance(type);
                map[value] = l;
                foreach (var e in (IList)value) l.Add(Element(e, map));
                copy = l;
                return true;
            }
            if ((type.Attributes & TypeAttributes.Serializable) != 0 && !(value is IEnumerable))
            {
                var c = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
                map[value] = c;
                CopyFields(value, c, map);
                copy = c;
                return true;
            }
            return false;
        }

        static object Element(object e, Dictionary<object, object> map) => TryCopy(e, map, out var c) ? c : e;
    }
}
