// Stand-in for the Unity engine: the scene registry (not a Unity name). Scene files are engine assets that are not here, so a
// scene name maps to the component types its root objects hold, and loading it builds what a scene file of blank objects holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static class Scenes
    {
        public sealed class Registration
        {
            internal readonly string name;
            internal readonly Type[] roots;
            internal readonly Dictionary<string, int> sizes = new Dictionary<string, int>();
            internal readonly List<Action<Scene>> builds = new List<Action<Scene>>();
            internal Registration(string name, Type[] roots) { this.name = name; this.roots = roots; }

            // Gives the arrays and lists of that field ("field" or "DeclaringType.field") n entries, each filled like a field.
            public Registration Size(string field, int count) { sizes[field] = count; return this; }

            // A custom step, run after the roots are made and filled, before they wake.
            public Registration Then(Action<Scene> build) { builds.Add(build); return this; }
        }

        static readonly List<Registration> s_Registry = new List<Registration>();

        public static Registration Register(string sceneName, params Type[] rootComponentTypes)
        {
            s_Registry.RemoveAll(r => r.name == sceneName);
            var reg = new Registration(sceneName, rootComponentTypes ?? Type.EmptyTypes);
            s_Registry.Add(reg);
            return reg;
        }

        public static Registration Register(string sceneName, Action<Scene> build) => Register(sceneName).Then(build);

        public static bool IsRegistered(string sceneName) => s_Registry.Exists(r => r.name == sceneName);

        public static void Clear() => s_Registry.Clear();

        internal static int BuildIndex(string sceneName) => s_Registry.FindIndex(r => r.name == sceneName);

        // Called by SceneManager with the scene's handle active: roots are made inactive, filled, then woken together.
        internal static void Build(Scene scene)
        {
            var reg = s_Registry.Find(r => r.name == scene.name);
            if (reg == null)
            {
                // Here a name that was never registered loads as an empty scene with a warning.
                // Unity does not load a scene that is missing from the build settings, and it logs
                // an error.
                Debug.LogWarning("Scene '" + scene.name + "' is not registered: it loads empty.");
                return;
            }
            var made = new List<GameObject>();
            var roots = new List<Component>();
            foreach (var type in reg.roots)
            {
                var go = new GameObject(type.Name);
                go.SetActive(false);
                made.Add(go);
                roots.Add(go.AddComponent(type));
            }
            var filler = new Filler(reg, roots);
            foreach (var c in roots) filler.Fill(c, 0, new List<Component>());
            foreach (var b in reg.builds) b(scene);
            foreach (var go in made) go.m_ActiveSelf = true;
            foreach (var go in made) if (!go.m_Destroyed && go.activeInHierarchy) Engine.Activate(go);
        }

        // Fills null serialized fields as a scene file of blank objects would hold them.
        sealed class Filler
        {
            const int MaxDepth = 8;
            const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
            readonly Registration reg;
            readonly List<Component> roots;
            readonly HashSet<object> done = new HashSet<object>(ReferenceEqualityComparer.Instance);

            public Filler(Registration reg, List<Component> roots) { this.reg = reg; this.roots = roots; }

            public void Fill(Component c, int depth, List<Component> chain)
            {
                chain.Add(c);
                FillFields(c, c.transform, depth, chain);
                chain.RemoveAt(chain.Count - 1);
            }

            void FillFields(object target, Transform owner, int depth, List<Component> chain)
            {
                if (!done.Add(target)) return;
                foreach (var f in Serialized(target.GetType()))
                {
                    var value = f.GetValue(target);
                    // A null or destroyed reference to an engine object is replaced here by one
                    // that is found or made. A scene that Unity loads keeps an unassigned
                    // reference null.
                    if (value == null || (value is Object o && o == null))
                    {
                        value = Make(f.FieldType, f.Name, Size(f), owner, depth, chain);
                        if (value != null) f.SetValue(target, value);
                    }
                    else if (IsPlainClass(value.GetType()) && depth < MaxDepth)
                        FillFields(value, owner, depth + 1, chain);
                }
            }

            int Size(FieldInfo f) =>
                reg.sizes.TryGetValue(f.DeclaringType.Name + "." + f.Name, out int n) || reg.sizes.TryGetValue(f.Name, out n) ? n : 0;

            object Make(Type type, string name, int size, Transform owner, int depth, List<Component> chain)
            {
                if (type == typeof(string)) return "";
                if (type.IsArray && type.GetArrayRank() == 1 && !IsCollection(type.GetElementType()))
                {
                    var a = Array.CreateInstance(type.GetElementType(), size);
                    for (int i = 0; i < size; i++) a.SetValue(Element(type.GetElementType(), name, i, owner, depth, chain), i);
                    return a;
                }
                if (IsList(type) && !IsCollection(type.GetGenericArguments()[0]))
                {
                    var l = (IList)Activator.CreateInstance(type);
                    for (int i = 0; i < size; i++) l.Add(Element(type.GetGenericArguments()[0], name, i, owner, depth, chain));
                    return l;
                }
                if (typeof(Object).IsAssignableFrom(type)) return MakeObject(type, name, owner, depth, chain, true);
                if (IsPlainClass(type) && depth < MaxDepth && type.GetConstructor(Declared, null, Type.EmptyTypes, null) != null)
                {
                    var instance = Activator.CreateInstance(type, true);
                    FillFields(instance, owner, depth + 1, chain);
                    return instance;
                }
                return null;
            }

            object Element(Type type, string name, int i, Transform owner, int depth, List<Component> chain)
            {
                if (typeof(Object).IsAssignableFrom(type)) return MakeObject(type, name + "[" + i + "]", owner, depth, chain, false, i);
                return Make(type, name + "[" + i + "]", 0, owner, depth, chain);
            }

            // A component field names the component that a scene would: an owner up the chain of that type, else a root of the
            // scene (for a list, the i-th such root), else a new child object holding it.
            Object MakeObject(Type type, string name, Transform owner, int depth, List<Component> chain, bool single, int index = 0)
            {
                if (type.IsAbstract && IsStandIn(type) && typeof(Component).IsAssignableFrom(type))
                {
                    // a scene holds a concrete engine component there: the one kind the engine has (TMP_Text -> TextMeshProUGUI)
                    var kinds = Array.FindAll(type.Assembly.GetTypes(), t => t.IsSubclassOf(type) && !t.IsAbstract && t.IsPublic);
                    if (kinds.Length == 1) type = kinds[0];
                }
                if (type.IsAbstract || type.IsInterface || type == typeof(Object)) return null;
                if (type == typeof(GameObject) || typeof(Transform).IsAssignableFrom(type))
                {
                    if (owner == null) return null;
                    var go = Child(name, owner);
                    return type == typeof(GameObject) ? go : go.AddComponent(type);
                }
                if (typeof(Component).IsAssignableFrom(type))
                {
                    if (owner == null || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
                    if (single)
                        for (int i = chain.Count - 2; i >= 0; i--)
                            if (type.IsInstanceOfType(chain[i])) return chain[i];
                    int seen = 0;
                    foreach (var r in roots)
                        foreach (var c in r.gameObject.m_Components)
                            if (type.IsInstanceOfType(c) && c != chain[chain.Count - 1] && (single || seen++ == index)) return c;
                    if (depth >= MaxDepth) return null;
                    var made = Child(name, owner).AddComponent(type);
                    Fill(made, depth + 1, chain);
                    return made;
                }
                if (typeof(ScriptableObject).IsAssignableFrom(type))
                {
                    var so = (ScriptableObject)Activator.CreateInstance(type, true);
                    so.name = name;
                    if (depth < MaxDepth) FillFields(so, null, depth + 1, chain);
                    Engine.Send(so, "Awake");
                    Engine.Send(so, "OnEnable");
                    return so;
                }
                return Placeholders.Asset(type, name);
            }

            static GameObject Child(string name, Transform owner)
            {
                var go = new GameObject(name);
                go.transform.SetParent(owner, false);
                return go;
            }

            static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
            static bool IsCollection(Type t) => t.IsArray || IsList(t);

            // A [Serializable] class of the program that Unity would serialize inline (not an engine object, collection or delegate).
            static bool IsPlainClass(Type t) =>
                t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System");

            static bool IsStandIn(Type t) => t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name == "Plugins";

            // The fields Unity serializes, declared by the program's own types (stand-in types set up their own state).
            static FieldInfo[] Serialized(Type type)
            {
                if (s_Fields.TryGetValue(type, out var found)) return found;
                var list = new List<FieldInfo>();
                for (var t = type; t != null && !IsStandIn(t) && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(Declared))
                        if (!f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && !f.IsDefined(typeof(SerializeReference), true)
                            && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                            list.Add(f);
                return s_Fields[type] = list.ToArray();
            }
        }
    }
}
