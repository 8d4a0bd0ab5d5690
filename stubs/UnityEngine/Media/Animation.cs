// Stand-in for Unity's UnityEngine Animator, Animation, clips and curves: plain state whose time follows the engine clock; no pose is computed (headless engine for .NET; not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public enum PlayMode
    {
        StopSameLayer = 0
    }

    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }

    [Serializable]
    public class AnimationCurve
    {
        private List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get { return m_Keys.ToArray(); }
            set
            {
                m_Keys.Clear();
                if (value != null)
                {
                    m_Keys.AddRange(value);
                }
                m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }

        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        public float Evaluate(float time)
        {
            if (m_Keys.Count == 0)
            {
                return 0f;
            }
            float start = m_Keys[0].time;
            float span = m_Keys[m_Keys.Count - 1].time - start;
            WrapMode wrap = time < start ? preWrapMode : postWrapMode;
            if (span > 0f && (time < start || time > start + span) && (wrap == WrapMode.Loop || wrap == WrapMode.PingPong))
            {
                time = start + (wrap == WrapMode.Loop ? Mathf.Repeat(time - start, span) : Mathf.PingPong(time - start, span));
            }
            if (time <= m_Keys[0].time)
            {
                return m_Keys[0].value;
            }
            Keyframe last = m_Keys[m_Keys.Count - 1];
            if (time >= last.time)
            {
                return last.value;
            }
            int i = 1;
            while (m_Keys[i].time < time)
            {
                i++;
            }
            Keyframe k0 = m_Keys[i - 1];
            Keyframe k1 = m_Keys[i];
            float dt = k1.time - k0.time;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
            {
                return k0.value;
            }
            float s = (time - k0.time) / dt;
            float s2 = s * s;
            float s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * dt * k0.outTangent
                + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * dt * k1.inTangent;
        }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
        private string m_State = "";
        private float m_StateTime;
        private float m_Since;
        private float m_RecordedTime;
        private bool m_Recording;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public float recorderStartTime { get; set; }
        public float playbackTime { get; set; }

        public float recorderStopTime
        {
            get { return recorderStartTime + m_RecordedTime; }
        }

        private AnimationClip ClipOf(string state)
        {
            if (runtimeAnimatorController != null && runtimeAnimatorController.animationClips != null)
            {
                foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
                {
                    if (clip != null && clip.name == state)
                    {
                        return clip;
                    }
                }
            }
            return null;
        }

        private float StateTime
        {
            get { return m_StateTime + (enabled ? (Time.time - m_Since) * speed : 0f); }
        }

        /// <summary>
        /// layer is ignored and a single current state is kept for the whole animator; the state is
        /// looked up by clip name among the controller's clips, and a name matching no clip is
        /// still taken, with length 1, whereas Unity resolves state names through the controller's
        /// state machine.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            AnimationClip clip = ClipOf(stateName);
            float length = clip != null ? clip.length : 1f;
            bool restart = m_State != stateName || !float.IsNegativeInfinity(normalizedTime);
            m_State = stateName ?? "";
            if (restart)
            {
                m_StateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * length;
                m_Since = Time.time;
            }
        }

        public void Update(float deltaTime)
        {
            m_StateTime = StateTime + deltaTime * speed;
            m_Since = Time.time;
            if (m_Recording)
            {
                m_RecordedTime += deltaTime;
            }
        }

        public void Rebind()
        {
            m_StateTime = 0f;
            m_Since = Time.time;
        }

        /// <summary>
        /// frameCount is ignored here; in Unity it sets the size of the recording buffer.
        /// </summary>
        public void StartRecording(int frameCount)
        {
            m_Recording = true;
            m_RecordedTime = 0f;
        }

        public void StopRecording()
        {
            m_Recording = false;
        }

        public void StartPlayback()
        {
            playbackTime = recorderStartTime;
        }

        public void StopPlayback()
        {
            playbackTime = 0f;
        }

        /// <summary>
        /// The value is only stored and drives no transition; Unity logs a warning when the
        /// parameter does not exist, while this stub accepts any name.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            m_Parameters[name] = value;
        }
    }

    [Serializable]
    public sealed class AnimationState
    {
        private float m_Time;
        private float m_Since;
        private bool m_Enabled;

        internal AnimationState(string name, AnimationClip clip)
        {
            this.name = name;
            this.clip = clip;
            wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
        }

        public string name { get; set; }
        public AnimationClip clip { get; private set; }
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }

        public float length
        {
            get { return clip != null ? clip.length : 0f; }
        }

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                m_Time = time;
                m_Since = Time.time;
                m_Enabled = value;
            }
        }

        public float time
        {
            get { return m_Time + (m_Enabled ? (Time.time - m_Since) * speed : 0f); }
            set
            {
                m_Time = value;
                m_Since = Time.time;
            }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        internal bool Looping
        {
            get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever; }
        }

        internal bool Running
        {
            get { return m_Enabled && (Looping || time < length); }
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        private List<AnimationState> m_States = new List<AnimationState>();
        private AnimationClip m_Clip;

        public WrapMode wrapMode { get; set; }

        public AnimationClip clip
        {
            get { return m_Clip; }
            set
            {
                m_Clip = value;
                if (value != null && GetClip(value.name) == null)
                {
                    AddClip(value, value.name);
                }
            }
        }

        public AnimationState this[string name]
        {
            get { return m_States.Find(s => s.name == name); }
        }

        public bool isPlaying
        {
            get { return m_States.Exists(s => s.Running); }
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return state != null && state.Running;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            m_States.RemoveAll(s => s.name == newName);
            m_States.Add(new AnimationState(newName, clip));
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = this[name];
            return state != null ? state.clip : null;
        }

        public bool Play(string animation)
        {
            return Play(animation, PlayMode.StopSameLayer);
        }

        /// <summary>
        /// mode is ignored: every other state of this component is disabled, which matches Unity's
        /// StopSameLayer only because states here have no layers.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                return false;
            }
            foreach (AnimationState other in m_States)
            {
                if (other != state)
                {
                    other.enabled = false;
                }
            }
            if (state.wrapMode == WrapMode.Default)
            {
                state.wrapMode = wrapMode;
            }
            if (!state.Running)
            {
                state.time = 0f;
            }
            state.enabled = true;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState state in m_States)
            {
                state.enabled = false;
                state.time = 0f;
            }
        }

        public void Stop(string name)
        {
            AnimationState state = this[name];
            if (state != null)
            {
                state.enabled = false;
                state.time = 0f;
            }
        }

        // Evaluates the states now: a played-out non-looping state ends, as Unity's evaluation ends it.
        public void Sample()
        {
            foreach (AnimationState state in m_States)
            {
                if (state.enabled && !state.Looping && state.time >= state.length)
                {
                    state.enabled = false;
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_States.ToArray().GetEnumerator();
        }
    }
}
