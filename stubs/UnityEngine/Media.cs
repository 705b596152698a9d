// Stand-in for the Unity engine's renderers, assets, animation and sound (Sprite, Font, AudioClip,
// SpriteRenderer, Animator, AudioSource): nothing is drawn or heard; the speaker's stand-in prints.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
        /// <summary>Width and height in world units.</summary>
        public Vector3 size;
    }

    public class Font : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    /// <summary>Keeps the state and normalized time that it was told to play; nothing moves.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        public string state;
        public float normalizedTime;

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            this.normalizedTime = normalizedTime;
        }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }
}
