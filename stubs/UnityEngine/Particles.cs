// Stand-in for Unity's particle types (UnityEngine): ParticleSystem with its main and emission modules, and the legacy ParticleEmitter; record-only.
namespace UnityEngine
{
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }

    public class ParticleSystem : Component
    {
        bool m_Playing;
        bool m_Paused;

        internal bool emissionEnabled = true;
        internal MinMaxCurve rateOverTime = new MinMaxCurve(10f);
        internal MinMaxCurve rateOverDistance = new MinMaxCurve(0f);
        internal float duration = 5f;
        internal bool loop = true;
        internal bool playOnAwake = true;
        internal MinMaxCurve startLifetime = new MinMaxCurve(5f);
        internal MinMaxCurve startSpeed = new MinMaxCurve(5f);
        internal MinMaxCurve startSize = new MinMaxCurve(1f);
        internal Color startColor = Color.white;
        internal float simulationSpeed = 1f;
        internal int maxParticles = 1000;

        public int particleCount;
        public float time;

        public bool isPlaying { get { return m_Playing && !m_Paused; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { m_Playing = true; m_Paused = false; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { m_Playing = false; m_Paused = false; }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { if (m_Playing) m_Paused = true; }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { particleCount = 0; }
        public void Emit(int count) { particleCount += count; }
        public bool IsAlive() { return m_Playing; }

        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constant;
            public float constantMin;
            public float constantMax;
            public float curveMultiplier;
            public AnimationCurve curve;

            public MinMaxCurve(float constant)
            {
                mode = ParticleSystemCurveMode.Constant;
                this.constant = constant;
                constantMin = 0f;
                constantMax = constant;
                curveMultiplier = 1f;
                curve = null;
            }
            public MinMaxCurve(float min, float max)
            {
                mode = ParticleSystemCurveMode.TwoConstants;
                constant = max;
                constantMin = min;
                constantMax = max;
                curveMultiplier = 1f;
                curve = null;
            }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public EmissionModule emission { get { return new EmissionModule(this); } }
        public MainModule main { get { return new MainModule(this); } }

        // A module reads and writes through to its particle system, as Unity's do.
        public struct EmissionModule
        {
            readonly ParticleSystem m_System;
            internal EmissionModule(ParticleSystem system) { m_System = system; }

            public bool enabled { get { return m_System.emissionEnabled; } set { m_System.emissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return m_System.rateOverTime; } set { m_System.rateOverTime = value; } }
            public MinMaxCurve rateOverDistance { get { return m_System.rateOverDistance; } set { m_System.rateOverDistance = value; } }
        }

        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }

            public float duration { get { return m_System.duration; } set { m_System.duration = value; } }
            public bool loop { get { return m_System.loop; } set { m_System.loop = value; } }
            public bool playOnAwake { get { return m_System.playOnAwake; } set { m_System.playOnAwake = value; } }
            public MinMaxCurve startLifetime { get { return m_System.startLifetime; } set { m_System.startLifetime = value; } }
            public MinMaxCurve startSpeed { get { return m_System.startSpeed; } set { m_System.startSpeed = value; } }
            public MinMaxCurve startSize { get { return m_System.startSize; } set { m_System.startSize = value; } }
            public Color startColor { get { return m_System.startColor; } set { m_System.startColor = value; } }
            public float simulationSpeed { get { return m_System.simulationSpeed; } set { m_System.simulationSpeed = value; } }
            public int maxParticles { get { return m_System.maxParticles; } set { m_System.maxParticles = value; } }
        }
    }

    public class ParticleEmitter : Component
    {
        public bool enabled = true;
        public int particleCount;
        public void Emit() { }
        public void Emit(int count) { particleCount += count; }
    }
}
