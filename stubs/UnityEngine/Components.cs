// Stand-in for UnityEngine's assets and media components: Sprite and Texture2D are names and sizes,
// Camera keeps its colour, Animator keeps the triggers it was given and sends its clip's end event,
// AudioSource its pitch and ParticleSystem whether it plays (until its duration, when it doesn't
// loop). Nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        internal Sprite(string name)
        {
            this.name = name;
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite(texture.name);
        }
    }

    /// <summary>A data asset; the scene makes it with new.</summary>
    public class ScriptableObject : Object
    {
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; internal set; }

        public int height { get; internal set; }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;

        /// <summary>The first active camera of the scene.</summary>
        public static Camera main
        {
            get { return Object.FindObjectOfType<Camera>(); }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] internal readonly List<string> triggers = new List<string>();
        /// <summary>
        /// The default state's clip as the scene's controller holds it: its length, and the function
        /// its end event (AnimationEvent.functionName) sends to the object's scripts once it has
        /// played in scaled time. Empty: no event.
        /// </summary>
        public float clipLength;
        public string clipEndEvent = "";
        [NonSerialized] internal float clipTime;

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1f;
    }

    public class ParticleSystem : Component
    {
        internal bool playing = true;
        /// <summary>The main module's values: a system that doesn't loop dies after its duration.</summary>
        public bool loop = true;
        public float duration = 5f;
        [NonSerialized] internal double startedAt = Player.time;

        public bool IsAlive(bool withChildren)
        {
            return playing && (loop || Player.time - startedAt < duration);
        }

        public void Play(bool withChildren)
        {
            playing = true;
            startedAt = Player.time;
        }

        public void Stop(bool withChildren)
        {
            playing = false;
        }

        public void Clear(bool withChildren)
        {
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
    }
}
