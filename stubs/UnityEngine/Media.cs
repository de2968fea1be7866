// Stand-in for the game engine: audio, animation, particles, textures, the web request and the UI
// components. Nothing is heard or drawn: each keeps the state that the scripts set and read.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// Channels and streaming are ignored, and no sample data is made. Only the name and the
        /// length in seconds, samples over frequency, are kept, whereas Unity's AudioClip.Create
        /// also allocates the clip's sample data.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    /// <summary>Plays in time with the frames, except while AudioListener.pause is set.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public int priority = 128;
        public bool playOnAwake = true;

        bool playing;
        float oneShotLeft;

        public float time { get; set; }

        /// <summary>True until the clip has played through, unless it loops.</summary>
        public bool isPlaying
        {
            get { return playing || oneShotLeft > 0f; }
        }

        public void Play()
        {
            time = 0f;
            playing = clip != null;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        /// <summary>
        /// The volume scale is ignored here, unlike Unity, which plays the one-shot at that scale.
        /// The stub only keeps isPlaying true until the longest pending one-shot clip has run out.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null)
            {
                oneShotLeft = Math.Max(oneShotLeft, clip.length);
            }
        }

        public void Stop()
        {
            playing = false;
            oneShotLeft = 0f;
        }

        internal void Advance(float seconds)
        {
            if (AudioListener.pause)
            {
                return;
            }
            oneShotLeft -= seconds;
            if (!playing)
            {
                return;
            }
            time += seconds;
            if (time >= clip.length)
            {
                if (loop && clip.length > 0f)
                {
                    time %= clip.length;
                }
                else
                {
                    playing = false;
                    time = 0f;
                }
            }
        }
    }

    public class AnimationClip : Object
    {
        /// <summary>Set by the host.</summary>
        public float length;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips;
    }

    public class AnimationEvent
    {
        public float floatParameter;
        public int intParameter;
        public string stringParameter;
        public Object objectReferenceParameter;
    }

    /// <summary>Triggers and booleans are kept as parameter values that GetBool reads.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public RuntimeAnimatorController runtimeAnimatorController;

        /// <summary>
        /// A trigger stays true here until ResetTrigger, since nothing ever consumes it. Unity's
        /// Animator clears a trigger once a transition uses it, and it warns about a parameter the
        /// controller does not define, which this stub accepts silently.
        /// </summary>
        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }

        public void ResetTrigger(string name)
        {
            parameters[name] = false;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            bool lValue;
            return parameters.TryGetValue(name, out lValue) && lValue;
        }
    }

    public class ParticleSystem : Component
    {
        float rate = 10f;

        public EmissionModule emission
        {
            get { return new EmissionModule { system = this }; }
        }

        public struct EmissionModule
        {
            internal ParticleSystem system;

            public float rateOverTime
            {
                get { return system.rate; }
                set { system.rate = value; }
            }
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture.name };
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
    }

    /// <summary>A real HTTP GET, run in the background.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task download;
        byte[] body;

        public WWW(string url)
        {
            download = Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage lResponse = await client.GetAsync(url);
                    body = await lResponse.Content.ReadAsByteArrayAsync();
                    if (!lResponse.IsSuccessStatusCode)
                    {
                        error = (int)lResponse.StatusCode + " " + lResponse.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
            });
        }

        public bool isDone
        {
            get { return download.IsCompleted; }
        }

        /// <summary>Null on success.</summary>
        public string error { get; private set; }

        public string text
        {
            get { return body == null ? "" : Encoding.UTF8.GetString(body); }
        }

        /// <summary>Its size read from a PNG's header; 0 by 0 for anything else.</summary>
        public Texture2D texture
        {
            get
            {
                Texture2D lTexture = new Texture2D { name = "" };
                if (body != null && body.Length >= 24 && body[1] == 'P' && body[2] == 'N' && body[3] == 'G')
                {
                    lTexture.width = body[16] << 24 | body[17] << 16 | body[18] << 8 | body[19];
                    lTexture.height = body[20] << 24 | body[21] << 16 | body[22] << 8 | body[23];
                }
                return lTexture;
            }
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction lListener in listeners.ToArray())
            {
                lListener();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent : Events.UnityEvent
        {
        }
    }
}
