/*
 * Stand-in for the Unity engine's AudioSource, Animator and ParticleSystem. AudioSource tells the
 * host what it plays. Animator plays no curves: its layout field `events` ("time:Method[:arg]",
 * ';' between them) is sent with SendMessage to its object that long after it is enabled or
 * played, as the clips' animation events are. ParticleSystem tells the host where it bursts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        [NonSerialized] private bool playing;

        /// <summary>
        /// Stays true from Play until Stop, whereas Unity turns it false when a clip that does not
        /// loop ends.
        /// </summary>
        public bool isPlaying { get { return playing && clip != null; } }

        public void Play()
        {
            playing = true;
            if (clip != null) Engine.Print("sound: " + clip.name);
        }

        public void Stop() { playing = false; }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null) Engine.Print("sound: " + oneShot.name);
        }

    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public string events = string.Empty;
        [NonSerialized] private float startedAt = -1f;
        [NonSerialized] private int nextEvent;

        private static readonly List<Animator> running = new List<Animator>();

        private List<(float time, string method, string arg)> Events()
        {
            return events.Split(';').Select(s => s.Trim()).Where(s => s.Length > 0).Select(s =>
            {
                string[] p = s.Split(':');
                return (float.Parse(p[0], CultureInfo.InvariantCulture), p[1], p.Length > 2 ? p[2] : null);
            }).OrderBy(e => e.Item1).ToList();
        }

        /// <summary>
        /// Unity reports the current state's length; this gives the last event's time (1 with no
        /// events) and ignores layerIndex.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            var list = Events();
            return new AnimatorStateInfo { length = list.Count > 0 ? list[list.Count - 1].time : 1f };
        }

        /// <summary>
        /// Unity plays the named state from normalizedTime; here all three arguments are ignored
        /// and the events restart from zero.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { Restart(); }

        internal void Restart()
        {
            startedAt = Engine.Time;
            nextEvent = 0;
            if (!running.Contains(this)) running.Add(this);
        }

        internal override void OnEnabledChanged()
        {
            if (enabled && gameObject != null && gameObject.activeInHierarchy) Restart();
        }

        internal static void Tick()
        {
            foreach (Animator a in running.ToList())
            {
                if (a.destroyed || !a.isActiveAndEnabled || a.startedAt < 0) { running.Remove(a); continue; }
                var list = a.Events();
                while (a.nextEvent < list.Count && a.startedAt + list[a.nextEvent].time / Math.Max(a.speed, 1e-3f) <= Engine.Time + 1e-4f)
                {
                    var e = list[a.nextEvent++];
                    a.gameObject.SendMessage(e.method, e.arg, SendMessageOptions.DontRequireReceiver);
                    if (a.destroyed) break;
                }
                if (a.nextEvent >= list.Count) running.Remove(a);
            }
        }

        internal static void Clear() { running.Clear(); }
    }

    public class ParticleSystem : Component
    {
        public void Play() { Engine.Print("particles: " + transform.position); }
        public void Emit(int count) { }
        public void Simulate(float t, bool withChildren, bool restart) { }
    }
}
