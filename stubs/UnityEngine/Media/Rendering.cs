// Stand-in for Unity's UnityEngine renderers, lights, render and lightmap settings, and ParticleSystem: plain state, nothing is drawn (headless engine for .NET; not Unity's code).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FogMode
    {
        Linear = 1,
        ExponentialSquared = 3
    }

    public enum LightmapsMode
    {
        NonDirectional = 0
    }

    public class Renderer : Component
    {
        private Material[] m_SharedMaterials = new Material[0];
        private bool m_Instanced;

        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);
        public bool isPartOfStaticBatch { get; internal set; }

        // As in Unity, reading material(s) gives this renderer its own copies of the shared materials.
        public Material material
        {
            get
            {
                if (m_SharedMaterials.Length == 0)
                {
                    m_SharedMaterials = new[] { new Material() };
                    m_Instanced = true;
                }
                InstanceMaterials();
                return m_SharedMaterials[0];
            }
            set
            {
                m_SharedMaterials = new[] { value };
                m_Instanced = true;
            }
        }

        public Material[] materials
        {
            get
            {
                InstanceMaterials();
                return (Material[])m_SharedMaterials.Clone();
            }
            set
            {
                m_SharedMaterials = value != null ? (Material[])value.Clone() : new Material[0];
                m_Instanced = true;
            }
        }

        private void InstanceMaterials()
        {
            if (m_Instanced)
            {
                return;
            }
            m_Instanced = true;
            for (int i = 0; i < m_SharedMaterials.Length; i++)
            {
                if (m_SharedMaterials[i] != null)
                {
                    m_SharedMaterials[i] = new Material(m_SharedMaterials[i]) { name = m_SharedMaterials[i].name + " (Instance)" };
                }
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        private List<Vector3> m_Positions = new List<Vector3> { Vector3.zero, new Vector3(0f, 0f, 1f) };

        public bool useWorldSpace { get; set; } = true;

        public void SetPosition(int index, Vector3 position)
        {
            m_Positions[index] = position;
        }
    }

    public class TrailRenderer : Renderer
    {
        private readonly List<Vector3> m_Points = new List<Vector3>();

        public void Clear()
        {
            m_Points.Clear();
        }
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static float flareFadeSpeed { get; set; } = 3f;
        public static float flareStrength { get; set; } = 1f;
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogEndDistance { get; set; } = 300f;
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static float fogStartDistance { get; set; }
        public static float haloStrength { get; set; } = 0.5f;
    }

    public static class StaticBatchingUtility
    {
        // Nothing is drawn, so there is no mesh to merge: marks the renderers below the root as combined.
        public static void Combine(GameObject staticBatchRoot)
        {
            foreach (var renderer in staticBatchRoot.GetComponentsInChildren<Renderer>(true))
            {
                renderer.isPartOfStaticBatch = true;
            }
        }
    }

    public sealed class LightmapData
    {
        public Texture2D lightmapColor { get; set; }
        public Texture2D lightmapDir { get; set; }
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
        public static LightmapsMode lightmapsMode { get; set; } = LightmapsMode.NonDirectional;
    }

    public sealed class ParticleSystem : Component
    {
        private float m_Duration = 5f;
        private bool m_Loop = true;
        private int m_MaxParticles = 1000;
        private Vector3 m_ShapeScale = Vector3.one;
        private bool m_Playing;
        private float m_StartTime;

        public struct MainModule
        {
            private readonly ParticleSystem m_Owner;

            internal MainModule(ParticleSystem owner)
            {
                m_Owner = owner;
            }

            public float duration
            {
                get { return m_Owner.m_Duration; }
                set { m_Owner.m_Duration = value; }
            }

            public bool loop
            {
                get { return m_Owner.m_Loop; }
                set { m_Owner.m_Loop = value; }
            }

            public int maxParticles
            {
                get { return m_Owner.m_MaxParticles; }
                set { m_Owner.m_MaxParticles = value; }
            }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem m_Owner;

            internal ShapeModule(ParticleSystem owner)
            {
                m_Owner = owner;
            }

            public Vector3 scale
            {
                get { return m_Owner.m_ShapeScale; }
                set { m_Owner.m_ShapeScale = value; }
            }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public ShapeModule shape
        {
            get { return new ShapeModule(this); }
        }

        /// <summary>
        /// A system not set to loop counts as playing only until duration seconds after Play, since
        /// nothing is ever emitted here; Unity keeps a stopped emitter playing while its live
        /// particles fade out.
        /// </summary>
        public bool isPlaying
        {
            get { return m_Playing && (m_Loop || Time.time - m_StartTime < m_Duration); }
        }

        // Nothing is simulated: no particle is ever alive.
        public int particleCount
        {
            get { return 0; }
        }

        private IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (!ps.isPlaying)
                {
                    ps.m_StartTime = Time.time;
                }
                ps.m_Playing = true;
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_Playing = false;
            }
        }
    }
}
