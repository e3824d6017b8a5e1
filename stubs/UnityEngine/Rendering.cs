// Stand-in for the Unity engine (not Unity's code): plain data holders for what only a renderer, a mixer or
// an animator would use. Nothing is drawn or heard; each remembers what was asked of it so a run can be read.
// Animation clips are blank placeholders with a length: they play over scaled time, send their events and
// move their object by their localPosition curves.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        [NonSerialized] readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        [NonSerialized] readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Color color = Color.white;
        public int renderQueue = 2000;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            renderQueue = source.renderQueue;
            foreach (var pair in source.colors) colors[pair.Key] = pair.Value;
            foreach (var pair in source.offsets) offsets[pair.Key] = pair.Value;
        }

        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
        public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.clear; }
        public void SetTextureOffset(string propertyName, Vector2 value) { offsets[propertyName] = value; }
        public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
    }

    public class Mesh : Object { }

    public class Sprite : Object { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh
        {
            get { return sharedMesh; }
            set { sharedMesh = value; }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public Material[] sharedMaterials = new Material[0];
        [NonSerialized] bool instanced;

        // like Unity, the first read of material gives the renderer its own copy of the shared one
        public Material material
        {
            get
            {
                if (!instanced && sharedMaterial != null)
                {
                    sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                    instanced = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                instanced = false;
            }
        }

        public Material[] materials
        {
            get
            {
                if (sharedMaterials.Length == 0 && sharedMaterial != null) sharedMaterials = new[] { sharedMaterial };
                return sharedMaterials;
            }
            set { sharedMaterials = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public int clearCount;
        public void Clear() { clearCount++; }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Names of the clips played on this source, in order (PlayOneShot included).</summary>
        [NonSerialized] public readonly List<string> played = new List<string>();

        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            if (clip != null) played.Add(clip.name);
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { if (oneShot != null) played.Add(oneShot.name); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = clip != null; }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    /// <summary>A message a clip sends to the scripts of the animated object when its time passes.</summary>
    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>A curve through its keys; the stand-in joins them with straight lines.</summary>
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time < keys[i].time) return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time));
            }
            return keys[keys.Length - 1].value;
        }
    }

    /// <summary>A blank clip with a length, its events and its curves on the animated object's localPosition.</summary>
    public class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode;
        [NonSerialized] readonly List<AnimationEvent> events = new List<AnimationEvent>();
        [NonSerialized] readonly List<Binding> curves = new List<Binding>();

        sealed class Binding
        {
            public string path;
            public int axis;
            public AnimationCurve curve;
        }

        public void AddEvent(AnimationEvent evt)
        {
            events.Add(evt);
            events.Sort((a, b) => a.time.CompareTo(b.time));
        }

        /// <summary>Only Transform's "localPosition.x", ".y" or ".z", on the object itself or a child by name.</summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            curves.Add(new Binding { path = relativePath, axis = propertyName[propertyName.Length - 1] - 'x', curve = curve });
        }

        internal void Sample(GameObject target, float time)
        {
            foreach (Binding binding in curves)
            {
                Transform t = binding.path == "" ? target.transform : target.transform.Find(binding.path);
                if (t == null) continue;
                Vector3 p = t.localPosition;
                p[binding.axis] = binding.curve.Evaluate(time);
                t.localPosition = p;
            }
        }

        /// <summary>Sends the events passed going from one time to another (either way), the first time's too when asked.</summary>
        internal void Fire(GameObject target, float from, float to, bool fromIncluded)
        {
            bool forward = to >= from;
            for (int i = 0; i < events.Count; i++)
            {
                AnimationEvent e = events[forward ? i : events.Count - 1 - i];
                bool passed = forward ? e.time > from && e.time <= to : e.time < from && e.time >= to;
                if (passed || fromIncluded && e.time == from) Host.SendToAll(target, e.functionName, null);
            }
        }
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public float time;
        public float weight;
        public float length { get { return clip != null ? clip.length : 0f; } }
        internal bool playing;
        bool fresh;

        internal void Begin()
        {
            if (playing) return;
            playing = true;
            fresh = true;
        }

        // a stopped state rewinds, as Unity's does
        internal void Halt()
        {
            playing = false;
            time = 0f;
        }

        /// <summary>Moves the clip's time on by the scaled seconds times speed: sets its curves, sends the events passed,
        /// and at its end (or its start, played backwards) stops unless it loops.</summary>
        internal void Advance(GameObject target, float deltaTime)
        {
            float from = time, to = time + deltaTime * speed;
            bool included = fresh;
            fresh = false;
            if (clip.wrapMode == WrapMode.Loop && length > 0f && to >= length)
            {
                clip.Fire(target, from, length, included);
                from = 0f;
                to %= length;
                included = true;
            }
            bool ended = clip.wrapMode != WrapMode.Loop && (speed >= 0f ? to >= length : to <= 0f);
            if (ended) to = speed >= 0f ? length : 0f;
            time = to;
            clip.Sample(target, to);
            if (ended) Halt();
            clip.Fire(target, from, to, included);
        }
    }

    /// <summary>The legacy animation component: clips by name with their states. Playing states advance each frame;
    /// with playAutomatically the default clip plays when the component becomes enabled.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public List<AnimationClip> clips = new List<AnimationClip>();
        public bool playAutomatically = true;
        [NonSerialized] Dictionary<string, AnimationState> states;
        [NonSerialized] public readonly List<string> played = new List<string>();

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in States().Values)
                {
                    if (s.playing) return true;
                }
                return false;
            }
        }

        Dictionary<string, AnimationState> States()
        {
            if (states == null)
            {
                states = new Dictionary<string, AnimationState>();
                foreach (AnimationClip c in clips) states[c.name] = new AnimationState { name = c.name, clip = c };
            }
            return states;
        }

        public AnimationState this[string name]
        {
            get { AnimationState s; return States().TryGetValue(name, out s) ? s : null; }
        }

        public void AddClip(AnimationClip newClip, string newName)
        {
            newClip.name = newName;
            clips.Add(newClip);
            if (clip == null) clip = newClip;
            states = null;
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        /// <summary>Plays the clip from its state's time and speed, stopping the others.</summary>
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            foreach (AnimationState other in States().Values)
            {
                if (other != state) other.Halt();
            }
            state.Begin();
            played.Add(animation);
            return true;
        }

        /// <summary>Plays the clip beside the others.</summary>
        public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
        {
            AnimationState state = this[animation];
            if (state == null) return;
            state.weight = targetWeight;
            state.Begin();
            played.Add(animation);
        }

        public bool IsPlaying(string animation) { return this[animation] != null && this[animation].playing; }
        public void Stop() { foreach (AnimationState s in States().Values) s.Halt(); }
        public void Rewind() { foreach (AnimationState s in States().Values) s.time = 0f; }

        internal override void EngineEnabled() { if (playAutomatically) Play(); }

        internal override void Animate(float deltaTime)
        {
            foreach (AnimationState s in new List<AnimationState>(States().Values))
            {
                if (s.playing) s.Advance(gameObject, deltaTime);
            }
        }
    }

    /// <summary>The animator: plays its default clip when enabled and a trigger's clip on SetTrigger, as the scene maps
    /// them (the part of its controller the game needs); remembers triggers and floats.</summary>
    public class Animator : Behaviour
    {
        [NonSerialized] public readonly List<string> triggers = new List<string>();
        [NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized] AnimationState current;
        List<string> clipTriggers = new List<string>();
        List<AnimationClip> triggerClips = new List<AnimationClip>();

        /// <summary>Stand-in only, set by the scene: the clip of the controller's default state.</summary>
        public AnimationClip defaultClip;

        /// <summary>Stand-in only, set by the scene: the clip the controller moves to on the trigger.</summary>
        public void SetTriggerClip(string trigger, AnimationClip clip)
        {
            clipTriggers.Add(trigger);
            triggerClips.Add(clip);
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            int i = clipTriggers.IndexOf(name);
            if (i >= 0) PlayClip(triggerClips[i]);
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }

        void PlayClip(AnimationClip clip)
        {
            current = new AnimationState { name = clip.name, clip = clip };
            current.Begin();
        }

        internal override void EngineEnabled() { if (defaultClip != null) PlayClip(defaultClip); }

        internal override void Animate(float deltaTime) { if (current != null && current.playing) current.Advance(gameObject, deltaTime); }
    }
}
