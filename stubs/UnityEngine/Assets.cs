// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Playables): renderers,
// materials, sprites, audio, UI images and timeline directors. Nothing is drawn or heard; the
// host-side lists record what would have played. Plain own code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer
    {
        private Material[] slots = new Material[0];
        private Material instance;

        public Material sharedMaterial
        {
            get => slots.Length > 0 ? slots[0] : null;
            set
            {
                // A new array each time, so a copied renderer never shares its slots.
                Material[] copy = slots.Length == 0 ? new Material[1] : (Material[])slots.Clone();
                copy[0] = value;
                slots = copy;
            }
        }

        // As in Unity, the first read makes this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                Material shared = sharedMaterial;
                if (shared is null)
                {
                    return null;
                }
                if (!ReferenceEquals(shared, instance))
                {
                    instance = new Material(shared);
                    sharedMaterial = instance;
                }
                return instance;
            }
            set => sharedMaterial = value;
        }

        public Material[] materials
        {
            get => (Material[])slots.Clone();
            set => slots = value == null ? new Material[0] : (Material[])value.Clone();
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Material : Object
    {
        // Host side: Unity makes a material from a Shader, which this stand-in does not have.
        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }

        public Color color { get; set; } = Color.white;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        // Host side, not Unity's API: every PlayOneShot, in order. Nothing is heard.
        public readonly List<(AudioClip clip, float volume)> PlayedOneShots = new List<(AudioClip clip, float volume)>();

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            PlayedOneShots.Add((clip, volumeScale));
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }
}

namespace UnityEngine.Playables
{
    public class PlayableAsset : ScriptableObject
    {
    }

    public class PlayableDirector : Behaviour
    {
        public PlayableAsset playableAsset { get; set; }

        // Host side, not Unity's API: each asset played, in order. No timeline runs.
        public readonly List<PlayableAsset> Played = new List<PlayableAsset>();

        public void Play()
        {
            if (!(playableAsset is null))
            {
                Played.Add(playableAsset);
            }
        }

        public void Play(PlayableAsset asset)
        {
            playableAsset = asset;
            Play();
        }
    }
}
