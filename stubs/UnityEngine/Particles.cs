// Stand-in for Unity's particle types (UnityEngine): ParticleSystem with its emission module, and the legacy ParticleEmitter; record-only.
namespace UnityEngine
{
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }

    public class ParticleSystem : Component
    {
        internal MinMaxCurve rateOverTime = new MinMaxCurve(10f);

        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            /// <summary>
            /// A field of its own here, so writing constant leaves constantMax as it was, unlike
            /// Unity, where constant and constantMax are one value.
            /// </summary>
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

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public EmissionModule emission { get { return new EmissionModule(this); } }

        // A module reads and writes through to its particle system, as Unity's do.
        public struct EmissionModule
        {
            readonly ParticleSystem m_System;
            internal EmissionModule(ParticleSystem system) { m_System = system; }

            public MinMaxCurve rateOverTime { get { return m_System.rateOverTime; } set { m_System.rateOverTime = value; } }
        }
    }

    public class ParticleEmitter : Component
    {
    }
}
