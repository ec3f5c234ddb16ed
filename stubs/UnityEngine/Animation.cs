// Stand-in for Unity's animation types (UnityEngine): Animator remembers parameters and its played state (time runs from Play), AnimationCurve evaluates its keys.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AvatarIKGoal { LeftFoot = 0, RightFoot = 1, LeftHand = 2, RightHand = 3 }
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_Length;
        internal float m_NormalizedTime;
        internal float m_Speed;

        public float length { get { return m_Length; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
    }

    public class Animator : Behaviour
    {
        readonly HashSet<string> m_Triggers = new HashSet<string>();
        readonly Dictionary<string, float> m_StateLengths = new Dictionary<string, float>();

        string m_State = "";
        float m_StateStart = Time.time;

        public float speed = 1f;

        // Clip length a state reports (seconds); a state not set lasts 1 second.
        public float defaultStateLength = 1f;

        /// <summary>
        /// This only records the name; in Unity a trigger can fire a controller transition, but
        /// here it never changes the playing state.
        /// </summary>
        public void SetTrigger(string name) { m_Triggers.Add(name); }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName;
            m_StateStart = Time.time - (float.IsInfinity(normalizedTime) ? 0f : normalizedTime) * StateLength(stateName);
        }

        public void StopPlayback() { }

        float StateLength(string stateName)
        {
            float len;
            return m_StateLengths.TryGetValue(stateName, out len) ? len : defaultStateLength;
        }

        /// <summary>
        /// Normalized time here is the time since Play times speed divided by the state's length,
        /// not taken from an animation clip as in Unity.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.m_Name = m_State;
            info.m_Length = StateLength(m_State);
            info.m_Speed = speed;
            info.m_NormalizedTime = info.m_Length > 0f ? (Time.time - m_StateStart) * speed / info.m_Length : 1f;
            return info;
        }

        /// <summary>
        /// The IK setters do nothing in this stub, whereas Unity applies these goals to the avatar.
        /// </summary>
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }
    }

    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
    }

    [Serializable]
    public class AnimationCurve
    {
        List<Keyframe> m_Keys = new List<Keyframe>();

        public WrapMode preWrapMode = WrapMode.ClampForever;
        public WrapMode postWrapMode = WrapMode.ClampForever;

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return m_Keys.ToArray(); }
            set
            {
                m_Keys = new List<Keyframe>(value ?? new Keyframe[0]);
                m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }
        public int length { get { return m_Keys.Count; } }
        public Keyframe this[int index] { get { return m_Keys[index]; } }

        // Cubic Hermite between keys using their tangents, clamped outside the keys (Unity's default wrap).
        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0) return 0f;
            if (n == 1) return m_Keys[0].value;
            float start = m_Keys[0].time, end = m_Keys[n - 1].time;
            if (preWrapMode == WrapMode.Loop || postWrapMode == WrapMode.Loop)
            {
                if (time < start || time > end) time = start + Mathf.Repeat(time - start, end - start);
            }
            else if (preWrapMode == WrapMode.PingPong || postWrapMode == WrapMode.PingPong)
            {
                if (time < start || time > end) time = start + Mathf.PingPong(time - start, end - start);
            }
            if (time <= start) return m_Keys[0].value;
            if (time >= end) return m_Keys[n - 1].value;
            int i = 1;
            while (m_Keys[i].time < time) i++;
            Keyframe k0 = m_Keys[i - 1], k1 = m_Keys[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            float t = (time - k0.time) / dt;
            float t2 = t * t, t3 = t2 * t;
            float h00 = 2f * t3 - 3f * t2 + 1f;
            float h10 = t3 - 2f * t2 + t;
            float h01 = -2f * t3 + 3f * t2;
            float h11 = t3 - t2;
            return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
        }
    }
}
