// Stand-in for the Unity engine: renderers, colliders, Animator and particle systems as plain state holders.
using System;
using System.Text;
using UnityStandIn;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_Material;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public Material material { get => m_Material ??= new Material(); set => m_Material = value; }
        // A unit box at the object's position, scaled as the object is (the stand-in has no meshes).
        public Bounds bounds => new Bounds(transform.position, transform.WorldScale());
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer { }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
    }

    // One state of one second at a time: a trigger starts it again; normalizedTime runs on with scaled time, as a non-looping state's does.
    public sealed class Animator : Behaviour
    {
        const float StateLength = 1f;
        double m_StateStart = Engine.s_Time;

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        /// <summary>
        /// The id is ignored, so any trigger restarts the single one-second state. Unity instead
        /// sets the named trigger parameter and lets the controller's transitions decide what
        /// plays.
        /// </summary>
        public void SetTrigger(int id) => m_StateStart = Engine.s_Time;
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));

        /// <summary>
        /// layerIndex is ignored and every call describes the same state, whereas Unity reports the
        /// state of the given layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { normalizedTime = (float)((Engine.s_Time - m_StateStart) / StateLength), length = StateLength };
    }

    public sealed class ParticleSystem : Component
    {
        bool m_EmissionEnabled = true;
        float m_Drag;
        public EmissionModule emission => new EmissionModule(this);
        public LimitVelocityOverLifetimeModule limitVelocityOverLifetime => new LimitVelocityOverLifetimeModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem m_System;
            internal EmissionModule(ParticleSystem ps) { m_System = ps; }
            public bool enabled { get => m_System.m_EmissionEnabled; set => m_System.m_EmissionEnabled = value; }
        }

        public struct LimitVelocityOverLifetimeModule
        {
            readonly ParticleSystem m_System;
            internal LimitVelocityOverLifetimeModule(ParticleSystem ps) { m_System = ps; }
            public float drag { get => m_System.m_Drag; set => m_System.m_Drag = value; }
        }
    }

    public sealed class ParticleSystemForceField : Behaviour
    {
        public float endRange { get; set; } = 1f;
    }
}
