// Stand-in for the Unity engine: animation, audio, particles, cameras and renderers (they keep state; nothing is drawn
// or heard). Playing things report isPlaying until their clip length (default 1 s) has passed, unless they loop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationState
    {
        public string name;
        public AnimationClip clip;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        AnimationClip m_Clip;
        float m_PlayEnd = -1f;
        string m_Playing;

        public AnimationClip clip
        {
            // When no clip is set, this getter makes a blank one named after the object, where
            // Unity's Animation.clip returns null.
            get { if (m_Clip == null) m_Clip = GetClip(gameObject != null ? gameObject.name : "Default"); return m_Clip; }
            set { m_Clip = value; if (value != null) AddClip(value, value.name); }
        }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool isPlaying { get { return m_Playing != null && (m_PlayEnd < 0f || Time.time < m_PlayEnd); } }

        // No clips exist: a name never added gets a blank clip (length 1 s).
        AnimationState State(string name)
        {
            if (!m_States.TryGetValue(name ?? "", out AnimationState s))
            {
                s = new AnimationState { name = name, clip = new AnimationClip { name = name } };
                m_States[name ?? ""] = s;
            }
            return s;
        }
        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip != null) m_States[newName ?? ""] = new AnimationState { name = newName, clip = clip };
        }
        public AnimationClip GetClip(string name) { return State(name).clip; }

        public bool Play() { return Play(clip.name); }
        /// <summary>
        /// This always returns true, even for a name never added, where Unity's Play returns false
        /// when there is no animation of that name.
        /// </summary>
        public bool Play(string animation)
        {
            AnimationState s = State(animation);
            m_Playing = animation;
            WrapMode wm = s.clip.wrapMode != WrapMode.Default ? s.clip.wrapMode : wrapMode;
            m_PlayEnd = wm == WrapMode.Loop || wm == WrapMode.PingPong || wm == WrapMode.ClampForever ? -1f : Time.time + s.clip.length;
            return true;
        }
        public AnimationState PlayQueued(string animation)
        {
            AnimationState s = State(animation);
            if (!isPlaying) Play(animation);
            else if (m_PlayEnd >= 0f) { m_Playing = animation; m_PlayEnd += s.clip.length; }
            return s;
        }
        public void Stop() { m_Playing = null; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { m_Bools[name] = value; }
    }

    public class AudioSource : Behaviour
    {
        float m_PlayEnd = -2f;   // -1: looping, -2: stopped
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get { return m_PlayEnd == -1f || Time.time < m_PlayEnd; } }
        public void Play() { m_PlayEnd = clip == null ? -2f : loop ? -1f : Time.time + clip.length; }
        public void Stop() { m_PlayEnd = -2f; }
        /// <summary>
        /// This plays nothing and leaves isPlaying unchanged, where Unity plays the clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class AudioListener : Behaviour { }

    public class ParticleSystem : Component
    {
        float m_PlayEnd = -2f;
        public float duration { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get { return m_PlayEnd == -1f || Time.time < m_PlayEnd; } }
        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            m_PlayEnd = loop ? -1f : Time.time + duration;
            if (withChildren)
                foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true)) if (p != this) p.Play(false);
        }
    }

    // ScreenPointToRay (kept simple): an orthographic camera looking along its forward axis; a screen pixel (x, y) maps
    // to a ray that starts at the camera position offset by ((x - width/2), (y - height/2)) * (2 * orthographicSize /
    // height) along the camera's right and up axes (orthographicSize 1 as NGUI's UI camera).
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 1f;
        public Ray ScreenPointToRay(Vector3 position)
        {
            Transform t = transform;
            Quaternion r = t.rotation;
            float k = Screen.height > 0 ? 2f * orthographicSize / Screen.height : 0f;
            Vector3 origin = t.position + r * Vector3.right * ((position.x - Screen.width / 2f) * k) + r * Vector3.up * ((position.y - Screen.height / 2f) * k);
            return new Ray(origin, r * Vector3.forward);
        }
    }

    public class Renderer : Component
    {
        Material m_Material;
        public Material material
        {
            // When no material is set, this makes a blank Material named after the object, where
            // Unity returns an instance copied from the shared material.
            get { if (m_Material == null) m_Material = new Material { name = gameObject != null ? gameObject.name : "" }; return m_Material; }
            set { m_Material = value; }
        }
    }
    public class MeshRenderer : Renderer { }
}
