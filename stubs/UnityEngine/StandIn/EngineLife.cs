// Stand-in for the Unity engine: component life cycle, messages by reflection, SendMessage, Invoke, Destroy (not a Unity name).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static partial class Engine
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> s_Methods = new Dictionary<(Type, string, bool), MethodInfo>();

        // The most derived parameterless method of that name, at any access level (a message such as Awake or Update).
        static MethodInfo FindMessage(Type type, string name)
        {
            if (s_Messages.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, Declared, null, Type.EmptyTypes, null);
            return s_Messages[(type, name)] = m;
        }

        // A method of that name taking at most one parameter (SendMessage, StartCoroutine(string), Invoke).
        internal static MethodInfo FindMethod(Type type, string name, bool withArgument)
        {
            if (s_Methods.TryGetValue((type, name, withArgument), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(Declared))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n > 1) continue;
                    if (found == null || (n == 1) == withArgument) found = m;
                }
            return s_Methods[(type, name, withArgument)] = found;
        }

        internal static object Send(object target, string message)
        {
            var m = FindMessage(target.GetType(), message);
            return m == null ? null : Call(m, target, null);
        }

        static object Call(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        static object CallWithArgument(MethodInfo m, object target, object value, bool hasValue)
        {
            var ps = m.GetParameters();
            if (ps.Length == 0) return Call(m, target, null);
            object arg = hasValue ? value : ps[0].HasDefaultValue ? ps[0].DefaultValue : ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null;
            return Call(m, target, new[] { arg });
        }

        static bool IsEnabled(Component c) => !(c is Behaviour b) || b.m_Enabled;

        static int s_Loading;
        static readonly List<Component> s_Deferred = new List<Component>();

        // Between BeginLoad and EndLoad (a scene being built), Awake and OnEnable wait, as for objects read from a scene
        // file: EndLoad sends them once every object and reference is in place.
        public static void BeginLoad() => s_Loading++;

        public static void EndLoad()
        {
            if (--s_Loading > 0) return;
            var list = s_Deferred.ToArray();
            s_Deferred.Clear();
            foreach (var c in list)
                if (!c.m_Destroyed && c.m_GameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (c is Transform || c.m_Destroyed) return;
            if (s_Loading > 0) { s_Deferred.Add(c); return; }
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Send(c, "Awake");
            }
            if (IsEnabled(c) && !c.m_EnabledCalled && !c.m_Destroyed && c.m_GameObject.activeInHierarchy)
            {
                c.m_EnabledCalled = true;
                Send(c, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                Wake(c);
            }
            foreach (var child in go.m_Transform.m_Children.ToArray())
                if (child.m_GameObject.activeInHierarchy) Activate(child.m_GameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (c.m_EnabledCalled)
                {
                    c.m_EnabledCalled = false;
                    Send(c, "OnDisable");
                }
                if (c is MonoBehaviour mb) StopAllCoroutines(mb);
            }
            foreach (var child in go.m_Transform.m_Children.ToArray()) Deactivate(child.m_GameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.m_GameObject == null || b.m_Destroyed || !b.m_GameObject.activeInHierarchy) return;
            if (b.m_Enabled) Wake(b);
            else if (b.m_EnabledCalled)
            {
                b.m_EnabledCalled = false;
                Send(b, "OnDisable");
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return type.IsInstanceOfType(go.m_Transform) ? go.m_Transform : ToRectTransform(go);
            foreach (var req in RequiredComponents(type))
                if (go.GetComponent(req) == null && !req.IsAbstract && !req.IsInterface) AddComponent(go, req);
            // This adds a second component of the type even when the type has
            // [DisallowMultipleComponent]; Unity logs an error and returns null in that case.
            var c = (Component)Activator.CreateInstance(type, true);
            go.Attach(c);
            s_Components.Add(c);
            if (go.activeInHierarchy) Wake(c);
            return c;
        }

        // [RequireComponent] read by shape (its Type-valued fields or properties), up the class chain.
        static IEnumerable<Type> RequiredComponents(Type type)
        {
            foreach (var a in type.GetCustomAttributes(true))
            {
                var at = a.GetType();
                if (at.Name != "RequireComponent") continue;
                foreach (var f in at.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.FieldType == typeof(Type) && f.GetValue(a) is Type t) yield return t;
            }
        }

        static RectTransform ToRectTransform(GameObject go)
        {
            var old = go.m_Transform;
            var rt = new RectTransform { m_LocalPosition = old.m_LocalPosition, m_LocalRotation = old.m_LocalRotation, m_LocalScale = old.m_LocalScale, m_Parent = old.m_Parent };
            rt.m_GameObject = go;
            rt.m_Children.AddRange(old.m_Children);
            foreach (var c in rt.m_Children) c.m_Parent = rt;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            go.m_Components[go.m_Components.IndexOf(old)] = rt;
            go.m_Transform = rt;
            old.m_Destroyed = true;
            return rt;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) Deactivate(go);
                    var tree = new List<GameObject>();
                    Collect(go, tree);
                    foreach (var g in tree)
                        foreach (var c in g.m_Components.ToArray()) BeforeDestroy(c);
                    foreach (var g in tree)
                    {
                        foreach (var c in g.m_Components) c.m_Destroyed = true;
                        g.m_Destroyed = true;
                    }
                    go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
                    break;
                case Transform _:
                    Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    break;
                // This removes a component even when another component on the object names its
                // type in [RequireComponent]; Unity refuses that removal and logs an error
                // instead.
                case Component c:
                    if (c.m_EnabledCalled)
                    {
                        c.m_EnabledCalled = false;
                        Send(c, "OnDisable");
                    }
                    BeforeDestroy(c);
                    c.m_GameObject.m_Components.Remove(c);
                    c.m_Destroyed = true;
                    break;
                default:
                    if (obj is ScriptableObject) Send(obj, "OnDestroy");
                    obj.m_Destroyed = true;
                    break;
            }
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var t in go.m_Transform.m_Children) Collect(t.m_GameObject, list);
        }

        static void BeforeDestroy(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                StopAllCoroutines(mb);
                CancelInvoke(mb, null);
            }
            if (c.m_Awoken && !(c is Transform)) Send(c, "OnDestroy");
        }

        // Live components on active objects, for FindObjectOfType (the type may be an interface).
        internal static IEnumerable<Component> FindActive(Type type)
        {
            foreach (var go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.activeInHierarchy)
                    foreach (var c in go.m_Components)
                        if (type.IsInstanceOfType(c) && !c.m_Destroyed) yield return c;
        }

        internal static GameObject FindGameObject(string name)
        {
            bool rooted = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            foreach (var go in s_Objects)
            {
                if (go.m_Destroyed || go.m_Name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
                var t = go.m_Transform;
                int i = parts.Length - 2;
                for (; i >= 0; i--)
                {
                    t = t.m_Parent;
                    if (t == null || t.m_GameObject.m_Name != parts[i]) break;
                }
                if (i < 0 && (!rooted || t.m_Parent == null)) return go;
            }
            return null;
        }

        internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            if (!Deliver(go, name, value, hasValue) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void BroadcastMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            var tree = new List<GameObject>();
            Collect(go, tree);
            bool any = false;
            foreach (var g in tree) any |= Deliver(g, name, value, hasValue);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + name + " has no receiver!");
        }

        static bool Deliver(GameObject go, string name, object value, bool hasValue)
        {
            if (go.m_Destroyed || !go.activeInHierarchy) return false;
            bool any = false;
            foreach (var c in go.m_Components.ToArray())
            {
                if (c is Transform || c.m_Destroyed) continue;
                var m = FindMethod(c.GetType(), name, hasValue);
                if (m == null) continue;
                any = true;
                CallWithArgument(m, c, value, hasValue);
            }
            return any;
        }

        class Invocation
        {
            public MonoBehaviour owner;
            public string name;
            public double at, rate;
        }

        static readonly List<Invocation> s_Invokes = new List<Invocation>();

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeatRate)
        {
            s_Invokes.Add(new Invocation { owner = mb, name = name, at = s_Time + Exact(time), rate = repeatRate < 0 ? -1 : Exact(repeatRate) });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string name) => s_Invokes.RemoveAll(i => i.owner == (object)mb && (name == null || i.name == name));

        internal static bool IsInvoking(MonoBehaviour mb, string name) => s_Invokes.Exists(i => i.owner == (object)mb && (name == null || i.name == name));

        static void RunInvokes()
        {
            foreach (var i in s_Invokes.ToArray())
            {
                if (i.at > s_Time + 1e-7 || !s_Invokes.Contains(i)) continue;
                if (i.rate < 0) s_Invokes.Remove(i);
                else i.at += Math.Max(i.rate, s_DeltaTime);
                if (i.owner.m_Destroyed) { s_Invokes.Remove(i); continue; }
                var m = FindMethod(i.owner.GetType(), i.name, false);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
                else CallWithArgument(m, i.owner, null, false);
            }
        }
    }
}
