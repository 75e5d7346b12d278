// Stand-in for Unity's renderer, display, animation and audio (UnityEngine, UnityEngine.Audio): cameras, materials,
// render textures, line renderers, the screen and quality levels, animations, clips, sources and the mixer.
// Nothing is drawn or heard; each keeps what the game's scripts set so that it can be read back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public RenderTexture targetTexture;

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        float Tan => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float Aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var local = new Vector3((pos.x / Screen.width * 2 - 1) * Tan * Aspect, (pos.y / Screen.height * 2 - 1) * Tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / (local.z * Tan * Aspect) + 1) / 2, (local.y / (local.z * Tan) + 1) / 2, local.z);
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        /// <summary>The build's shader of that name, else null.</summary>
        public static Shader Find(string name) => Host.shaders.Contains(name) ? new Shader { name = name } : null;
        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public Shader shader { get; }
        public Material(Shader shader) { this.shader = shader; }
        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public float GetFloat(int nameID) => floats.TryGetValue(nameID, out float v) ? v : 0;
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];
        public bool useWorldSpace = true;
        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }
        public void SetPosition(int index, Vector3 position)
        {
            // An index at or past positionCount is dropped silently here, while Unity logs an
            // error for it.
            if (index < positions.Length) positions[index] = position;
        }
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class RenderTexture : Object
    {
        /// <summary>The image's contents: the materials it has passed through.</summary>
        public readonly List<Material> passes = new List<Material>();
        /// <summary>How many temporary textures are in use.</summary>
        public static int inUse { get; internal set; }
        public int width { get; }
        public int height { get; }
        public RenderTexture(int width, int height) { this.width = width; this.height = height; }

        public static RenderTexture GetTemporary(int width, int height)
        {
            inUse++;
            return new RenderTexture(width, height);
        }
        /// <summary>
        /// The argument is not used; only the count drops, so releasing one texture twice lowers it
        /// twice. Unity returns that texture to its pool.
        /// </summary>
        public static void ReleaseTemporary(RenderTexture temp) => inUse--;
    }

    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest) => Blit(source, dest, null);
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat)
        {
            var image = source.passes.ToList();
            if (mat != null) image.Add(mat);
            dest.passes.Clear();
            dest.passes.AddRange(image);
        }
    }

    public class AnimationClip : Object { }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        string playing;
        public void AddClip(AnimationClip clip, string newName) => clips[newName] = clip;
        public bool Play(string animation)
        {
            if (!clips.ContainsKey(animation)) return false;
            playing = animation;
            return true;
        }
        /// <summary>
        /// No clip ever ends here, so the last name played stays playing. In Unity, a clip that
        /// does not loop stops playing at its end.
        /// </summary>
        public bool IsPlaying(string name) => playing == name;
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    /// <summary>The display: its modes and current size, which the host may set.</summary>
    public static class Screen
    {
        public static Resolution[] resolutions { get; set; }
        public static Resolution currentResolution { get; set; }
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }

        static Screen() => Reset();

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Reset()
        {
            resolutions = new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 }, new Resolution { width = 2560, height = 1440 } };
            currentResolution = resolutions[1];
            SetResolution(1920, 1080, true);
        }
    }

    public static class QualitySettings
    {
        internal static readonly string[] names = { "Low", "Medium", "High" };
        internal static int level = names.Length - 1;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = Math.Clamp(index, 0, names.Length - 1);
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        float sourceVolume = 1;
        public AudioClip clip;
        public float volume { get => sourceVolume; set => sourceVolume = Mathf.Clamp01(value); }
        public float pitch = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>How many times Play was called, and the delay in samples of the last call.</summary>
        public int plays { get; private set; }
        public ulong delay { get; private set; }

        public void Play() => Play(0);
        public void Play(ulong delay)
        {
            // isPlaying never turns false here. In Unity, it goes back to false when a clip that
            // does not loop reaches its end.
            isPlaying = true;
            plays++;
            this.delay = delay;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Any name is stored and true is returned. Unity's mixer returns false for a name that is
        /// not an exposed parameter.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
