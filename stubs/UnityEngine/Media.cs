// Stand-in for the Unity engine: camera, canvas, rendering, textures, sprites, audio, animation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Screen and world coordinates are the same here.
    public sealed class Camera : Behaviour
    {
        // The first enabled camera on an active object tagged "MainCamera", as in Unity.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.s_GameObjects)
                {
                    if (go.m_Destroyed || !go.activeInHierarchy || go.tag != "MainCamera") continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public sealed class Canvas : Behaviour { }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        [SerializeField] bool m_Interactable = true;
        [SerializeField] bool m_BlocksRaycasts = true;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
    }

    public class Material : Object
    {
        [SerializeField] Color m_Color = Color.white;

        public Material() { }

        public Material(Material source)
        {
            m_Color = source.m_Color;
            name = source.name;
        }

        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        // A renderer always has a material; one is made when none was given.
        public Material material
        {
            get { return m_Material ?? (m_Material = new Material { name = "Default-Material" }); }
            set { m_Material = value; }
        }
    }

    public sealed class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[0];
        [SerializeField] Color m_StartColor = Color.white;
        [SerializeField] Color m_EndColor = Color.white;
        [SerializeField] float m_StartWidth = 1f;
        [SerializeField] float m_EndWidth = 1f;
        [SerializeField] bool m_UseWorldSpace = true;

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_Positions[index]; }
        public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
        public Color endColor { get { return m_EndColor; } set { m_EndColor = value; } }
        public float startWidth { get { return m_StartWidth; } set { m_StartWidth = value; } }
        public float endWidth { get { return m_EndWidth; } set { m_EndWidth = value; } }
        public bool useWorldSpace { get { return m_UseWorldSpace; } set { m_UseWorldSpace = value; } }
    }

    public class Texture : Object
    {
        internal int m_Width, m_Height;

        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        public bool LoadImage(byte[] data) { return LoadImage(data, false); }

        // Takes the size from a PNG or JPEG header; other data is refused.
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null) return false;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                m_Width = BigEndian(data, 16, 4);
                m_Height = BigEndian(data, 20, 4);
                return true;
            }
            if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8) return false;
            int i = 2;
            while (i + 9 < data.Length && data[i] == 0xFF)
            {
                byte marker = data[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    m_Height = BigEndian(data, i + 5, 2);
                    m_Width = BigEndian(data, i + 7, 2);
                    return true;
                }
                i += 2 + BigEndian(data, i + 2, 2);
            }
            return false;
        }

        static int BigEndian(byte[] data, int offset, int count)
        {
            int v = 0;
            for (int i = 0; i < count; i++) v = (v << 8) | data[offset + i];
            return v;
        }
    }

    public sealed class Sprite : Object
    {
        Texture2D m_Texture;
        Rect m_Rect;
        Vector2 m_Pivot;

        Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = pivot, name = texture != null ? texture.name : string.Empty };
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return Create(texture, rect, pivot);
        }

        public Texture2D texture { get { return m_Texture; } }
        public Rect rect { get { return m_Rect; } }
        public Vector2 pivot { get { return m_Pivot; } }
    }

    public sealed class AudioClip : Object
    {
        float m_Length;

        AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }

        public float length { get { return m_Length; } }
    }

    // Play records the clip's name in EngineLoop.PlayedSounds; the clip "plays" for its length in
    // game time (a clip of length 0 until Stop).
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_Mute;
        bool m_Playing;
        double m_StartTime;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || !isActiveAndEnabled) return false;
                return m_Loop || m_Clip == null || m_Clip.length <= 0f || Time.s_Time - m_StartTime < m_Clip.length;
            }
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            EngineLoop.PlayedSounds.Add(m_Clip != null ? m_Clip.name : "(none)");
            m_Playing = true;
            m_StartTime = Time.s_Time;
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (isActiveAndEnabled) EngineLoop.PlayedSounds.Add(clip != null ? clip.name : "(none)");
        }

        public void Stop() { m_Playing = false; }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal float m_Length;

        public float length { get { return m_Length; } }
    }

    // Parameters are kept; the current state is the last trigger or state asked for (lastTrigger).
    public sealed class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        [SerializeField] float m_Speed = 1f;
        readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }
        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public string lastTrigger { get; private set; }

        public void SetTrigger(string name)
        {
            m_Parameters[name] = true;
            lastTrigger = name;
        }

        public void ResetTrigger(string name) { m_Parameters.Remove(name); }

        public void Play(string stateName) { lastTrigger = stateName; }

        public void Play(string stateName, int layer) { Play(stateName); }

        public void Play(string stateName, int layer, float normalizedTime) { Play(stateName); }

        public void SetBool(string name, bool value) { m_Parameters[name] = value; }
        public bool GetBool(string name) { return m_Parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetInteger(string name, int value) { m_Parameters[name] = value; }
        public int GetInteger(string name) { return m_Parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
        public void SetFloat(string name, float value) { m_Parameters[name] = value; }
        public float GetFloat(string name) { return m_Parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }

        // The length of the clip named like the last trigger or state, else of the first clip.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimationClip[] clips = m_Controller != null ? m_Controller.animationClips : null;
            var info = new AnimatorStateInfo();
            if (clips == null || clips.Length == 0) return info;
            info.m_Length = clips[0] != null ? clips[0].length : 0f;
            foreach (AnimationClip clip in clips)
            {
                if (clip != null && clip.name == lastTrigger) info.m_Length = clip.length;
            }
            return info;
        }
    }
}
