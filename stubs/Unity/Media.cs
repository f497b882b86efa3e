// Stand-in for Unity's Animator, audio and video player (not Unity's code). Nothing is drawn or
// heard: clips advance in time and call their events, audio prints what it plays and stops.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length = 1;
        public float frameRate = 30;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    // Its clips, and which clip each trigger plays.
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
        public Dictionary<string, string> triggers = new Dictionary<string, string>();
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    // Starts on the first clip; a clip's events are called, on the first pass, on the methods of
    // the animator's object.
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        private AnimationClip m_Clip;
        private float m_Time;

        private void OnEnable() { Play(runtimeAnimatorController.animationClips[0], 0); }

        private void Play(AnimationClip clip, float time)
        {
            m_Clip = clip;
            m_Time = time;
        }

        public void SetTrigger(string trigger)
        {
            string clipName = runtimeAnimatorController.triggers[trigger];
            Play(runtimeAnimatorController.animationClips.First(c => c.name == clipName), 0);
        }

        public void Play(int stateNameHash, int layer, float normalizedTime) { m_Time = normalizedTime * m_Clip.length; }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) { return new[] { new AnimatorClipInfo { clip = m_Clip } }; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { normalizedTime = m_Time / m_Clip.length }; }

        private void Update()
        {
            float before = m_Time;
            AnimationClip clip = m_Clip;
            m_Time += Time.deltaTime;
            foreach (AnimationEvent e in clip.events)
                if (e.time >= before && e.time < m_Time && m_Clip == clip) Engine.SendMessage(gameObject, e.functionName);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool loop;
        public bool playOnAwake = true;
        public bool mute;
        public AudioClip clip;

        public void Play()
        {
            if (clip != null) Console.WriteLine("[Audio] play " + clip.name + (loop ? " (loop)" : "") + (mute ? " (muted)" : ""));
        }

        public void Stop()
        {
            if (clip != null) Console.WriteLine("[Audio] stop " + clip.name);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Console.WriteLine("[Audio] play " + oneShot.name + (mute ? " (muted)" : ""));
        }
    }
}

namespace UnityEngine.Video
{
    // Plays from its start for the length the host gives it.
    public class VideoPlayer : Behaviour
    {
        public double length = 3;
        private double m_Time;

        public bool isPlaying { get { return enabled && m_Time < length; } }

        private void OnEnable() { m_Time = 0; }
        private void Update() { m_Time += Time.deltaTime; }
    }
}
