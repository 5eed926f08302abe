// Stand-in for the Unity engine, not Unity's code: colours, assets and the plain components the
// game's scripts call. Nothing is drawn or heard: each component keeps what it was given.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1f, 0f, 0f);
        public static Color green => new Color(0f, 1f, 0f);
        public static Color white => new Color(1f, 1f, 1f);

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }
    }

    /// <summary>A blank placeholder: it has a name and no pixels.</summary>
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public RuntimeAnimatorController runtimeAnimatorController;

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }

        public int GetInteger(string name)
        {
            return integers.TryGetValue(name, out int value) ? value : 0;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Animation : Behaviour
    {
        private string playing;

        /// <summary>Plays the default clip.</summary>
        public void Play()
        {
            playing = "";
        }

        public void Play(string animation)
        {
            playing = animation;
        }

        /// <summary>
        /// Nothing advances in this stub, so after Play a name stays playing until another Play. In
        /// Unity, IsPlaying turns false when the clip ends.
        /// </summary>
        public bool IsPlaying(string name)
        {
            return playing == name;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;

        /// <summary>The last clip played.</summary>
        public AudioClip clip;

        /// <summary>
        /// This stub stores the clip in clip, while Unity's PlayOneShot leaves the source's clip
        /// unchanged.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
            this.clip = clip;
        }
    }

    public class AudioListener : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
