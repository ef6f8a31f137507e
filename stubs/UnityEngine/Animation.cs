// Stand-in for the Unity engine: legacy Animation with clips that have a length and events (no curves are
// sampled), and an AudioSource that prints what it plays (the audio device).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

    public sealed class AnimationEvent {
        public float time;
        public string functionName;
        public string stringParameter;
    }

    public sealed class AnimationClip : Object {
        /// <summary>
        /// A settable field that defaults to one second, whereas Unity's AnimationClip.length is
        /// read-only and comes from the clip's curves.
        /// </summary>
        public float length = 1f;
        public WrapMode wrapMode;
        public bool legacy = true;
        List<AnimationEvent> _events = new List<AnimationEvent>();
        public AnimationEvent[] events { get { return _events.ToArray(); } set { _events = new List<AnimationEvent>(value); } }
        public void AddEvent(AnimationEvent evt) { _events.Add(evt); }
        internal override Object CloneAsset() {
            var copy = (AnimationClip)base.CloneAsset();
            copy._events = new List<AnimationEvent>(_events);
            return copy;
        }
    }

    public sealed class AnimationState {
        internal AnimationClip clip;
        public float time;
        public float speed = 1f;
        public string name;
        public bool enabled;
        public float length { get { return clip.length; } }
    }

    /// <summary>Plays one clip at a time; play time advances with the frames and calls each event's method when it passes it.</summary>
    public class Animation : Behaviour {
        readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
        AnimationState _playing;
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;

        void OnEnable() { if (playAutomatically && clip != null) Play(); }

        public AnimationState this[string name] { get { AnimationState s; _states.TryGetValue(name, out s); return s; } }
        public bool isPlaying { get { return _playing != null; } }
        public bool IsPlaying(string name) { return _playing != null && _playing.name == name; }

        public void AddClip(AnimationClip c, string newName) { _states[newName] = new AnimationState { clip = c, name = newName }; }
        AnimationState StateFor(AnimationClip c) {
            var s = _states.Values.FirstOrDefault(x => x.clip == c);
            if (s == null) { AddClip(c, c.name); s = _states[c.name]; }
            return s;
        }
        public bool Play() { return clip != null && Start(StateFor(clip)); }
        public bool Play(string name) { var s = this[name]; return s != null && Start(s); }
        bool Start(AnimationState s) {
            if (_playing != null && _playing != s) { _playing.time = 0; _playing.enabled = false; }
            if (!Loops(s) && s.time >= s.length) s.time = 0;
            s.enabled = true;
            _playing = s;
            return true;
        }
        public void Stop() {
            foreach (var s in _states.Values) { s.time = 0; s.enabled = false; }
            _playing = null;
        }
        /// <summary>
        /// Only Loop repeats. PingPong and ClampForever stop at the end here, while in Unity they
        /// keep playing, either back and forth or on the last frame.
        /// </summary>
        bool Loops(AnimationState s) { return (s.clip.wrapMode == WrapMode.Default ? wrapMode : s.clip.wrapMode) == WrapMode.Loop; }

        internal void Tick(float dt) {
            var s = _playing;
            if (s == null) return;
            float from = s.time, to = s.time + dt * s.speed;
            if (Loops(s) && s.length > 0) {
                while (to >= s.length && _playing == s) {
                    Fire(s, from, s.length);
                    from = 0; to -= s.length;
                }
                s.time = to;
                if (_playing == s) Fire(s, from, to);
                return;
            }
            s.time = Math.Min(to, s.length);
            Fire(s, from, s.time);
            if (to >= s.length && _playing == s) { s.enabled = false; _playing = null; }
        }
        /// <summary>
        /// Each event's method is called with no argument, so stringParameter is ignored, whereas
        /// Unity passes an event's parameter to a method that takes one.
        /// </summary>
        void Fire(AnimationState s, float from, float to) {
            foreach (var e in s.clip.events)
                if (e.time > from && e.time <= to || (from == 0 && e.time == 0 && to > 0)) gameObject.SendMessage(e.functionName);
        }
    }

    public sealed class AudioClip : Object {
        public float length;
    }

    /// <summary>The audio device: what would sound is printed, one line a clip.</summary>
    public class AudioSource : Behaviour {
        public static readonly List<string> Played = new List<string>();
        static void Sound(AudioClip c) {
            var n = c == null ? "(none)" : c.name;
            Played.Add(n);
            Console.Out.WriteLine("Sound " + n);
        }
        public void PlayOneShot(AudioClip c) { Sound(c); }
    }
}
