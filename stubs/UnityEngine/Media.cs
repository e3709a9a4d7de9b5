// Stand-in for the Unity engine: camera, canvas, rendering, textures, sprites, audio, animation.
using System;

namespace UnityEngine
{
    // Screen and world coordinates are the same here.
    public sealed class Camera : Behaviour
    {
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    }

    public sealed class Canvas : Behaviour { }

    public class Material : Object
    {
        [SerializeField] Color m_Color = Color.white;

        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Renderer : Component
    {
        [SerializeField] Material m_Material;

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

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
        public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
        public Color endColor { get { return m_EndColor; } set { m_EndColor = value; } }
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
            // Only the width and height are taken from the data and markNonReadable is unused,
            // whereas Unity also decodes the pixels into the texture.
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
        Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The rect and pivot are ignored here, while a Unity sprite keeps the area and pivot
            // it was created with.
            return new Sprite { name = texture != null ? texture.name : string.Empty };
        }
    }

    public sealed class AudioClip : Object
    {
        AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // Only the name is kept, while Unity's clip also records the sample count, channel
            // count and frequency given here.
            return new AudioClip { name = name };
        }
    }

    // Play records the clip's name in EngineLoop.PlayedSounds.
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            EngineLoop.PlayedSounds.Add(m_Clip != null ? m_Clip.name : "(none)");
        }

        /// <summary>
        /// Does nothing in this stub, whereas Unity stops the source's playback.
        /// </summary>
        public void Stop() { }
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

    // The current state is the last trigger set (lastTrigger).
    public sealed class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }
        public string lastTrigger { get; private set; }

        public void SetTrigger(string name) { lastTrigger = name; }

        // The length of the clip named like the last trigger, else of the first clip.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // layerIndex is ignored here, while Unity reports the state of the given layer.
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
