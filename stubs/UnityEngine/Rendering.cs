// Stand-in for the Unity engine (not Unity's code): plain data holders for what only a renderer, a mixer or
// an animator would use. Nothing is drawn or heard; each remembers what was asked of it so a run can be read.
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

    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public float time;
        public float weight;
        public float length { get { return clip != null ? clip.length : 0f; } }
    }

    /// <summary>The legacy animation component: clips by name with their states; plays nothing, remembers
    /// which clip was asked for.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] Dictionary<string, AnimationState> states;
        [NonSerialized] public readonly List<string> played = new List<string>();

        public bool isPlaying { get; private set; }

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

        public bool Play(string animation)
        {
            if (this[animation] == null) return false;
            isPlaying = true;
            played.Add(animation);
            return true;
        }

        public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
        {
            if (this[animation] != null) this[animation].weight = targetWeight;
            Play(animation);
        }

        public bool IsPlaying(string animation) { return isPlaying && played.Count > 0 && played[played.Count - 1] == animation; }
        public void Stop() { isPlaying = false; }
        public void Rewind() { foreach (AnimationState s in States().Values) s.time = 0f; }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] public readonly List<string> triggers = new List<string>();
        [NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
    }
}
