// Stand-in for the Unity engine: Animator, audio, sprites, textures, materials and shaders as plain data.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // No animation runs: parameters are kept and can be read back.
    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        // Stand-in data record, not Unity API: every trigger set, in order.
        [NonSerialized] public readonly List<string> Triggers = new List<string>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
        public void SetTrigger(string name) => Triggers.Add(name);
    }

    // Nothing is heard: a played source counts as playing for its clip's length in real time
    // (audio ignores timeScale), or until Stop when it has no clip.
    public class AudioSource : Behaviour
    {
        [NonSerialized] bool playing;
        [NonSerialized] double end;

        public AudioClip clip { get; set; }
        public bool isPlaying => playing && isActiveAndEnabled && (clip == null || Time.realNow < end);

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            playing = true;
            end = Time.realNow + (clip == null ? 0 : clip.length);
        }

        public void Stop() => playing = false;
    }

    public class AudioClip : Object
    {
        // Seconds.
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture { }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
            new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
    }

    // There is no GPU: every shader counts as supported.
    public class Shader : Object
    {
        public bool isSupported => true;
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }

        public Shader shader { get; set; }
    }

    // No renderer: drawing does nothing.
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}

namespace UnityEngine.Audio
{
    // Exposed parameters are kept and can be read back.
    public class AudioMixer : Object
    {
        [NonSerialized] readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
