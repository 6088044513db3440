// Stand-in for Unity's rendering and audio components (Camera, Canvas, CanvasGroup, renderers, ParticleSystem, AudioSource): plain state, no drawing or sound.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera on an active object tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Object found in FindObjectsOfType(typeof(Camera)))
                {
                    Camera camera = (Camera)found;
                    if (camera.enabled && camera.gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }
    }

    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool overrideSorting { get; set; }
        public bool pixelPerfect { get; set; }
        public Camera worldCamera { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public sealed class TrailRenderer : Renderer
    {
    }

    /// <summary>The renderer that sits next to a ParticleSystem (what GetComponent&lt;Renderer&gt;() finds on an effect).</summary>
    public sealed class ParticleSystemRenderer : Renderer
    {
    }

    /// <summary>
    /// A one-shot effect: Play starts it, and it stops by itself main.duration seconds later unless main.loop is set;
    /// Stop ends it at once. (Unity also counts the particles still alive; here the duration stands for the whole effect.)
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        private float duration = 1f;
        private bool loop;

        [NonSerialized] private bool playing;
        [NonSerialized] private float startTime;

        public MainModule main => new MainModule(this);

        public bool isPlaying => playing && (loop || Time.time - startTime < duration);

        public void Play()
        {
            if (!isPlaying)
            {
                startTime = Time.time;
            }
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        /// <summary>Unity's view on the system's main settings; setting a property writes through to the system.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                get => system.duration;
                set => system.duration = value;
            }

            public bool loop
            {
                get => system.loop;
                set => system.loop = value;
            }
        }
    }

    /// <summary>Holds a clip; SoundManager drives it.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
