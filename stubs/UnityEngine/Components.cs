// Stand-in for the Unity engine, which can't be had here: the components that src/ uses, keeping
// their state but drawing and playing nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.GetValueOrDefault(name);
    }

    public class SpriteRenderer : Component
    {
        Material own;
        public bool flipX;

        /// <summary>This renderer's own copy.</summary>
        public Material material => own ??= new Material();
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    /// <summary>A trigger box of the given size around its transform.</summary>
    public class Collider2D : Component
    {
        public Vector2 size;

        internal bool Overlaps(Collider2D other) =>
            Math.Abs(transform.position.x - other.transform.position.x) < (size.x + other.size.x) / 2 &&
            Math.Abs(transform.position.y - other.transform.position.y) < (size.y + other.size.y) / 2;
    }

    /// <summary>A state other than entry plays for clipLength seconds, then entry is back.</summary>
    public class Animator : Component
    {
        public string entry;
        public float clipLength;
        string state;
        float left;

        public void Play(string stateName)
        {
            state = stateName;
            left = clipLength;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = state ?? entry };

        internal void Advance(float seconds)
        {
            if ((left -= seconds) <= 0) state = null;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string name;

        public bool IsName(string stateName) => stateName == name;
    }

    public class AudioSource : Component
    {
        public bool isPlaying;

        public void Pause() => isPlaying = false;

        public void UnPause() => isPlaying = true;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Swapped in when the frame ends, before the next one runs.</summary>
        public static void LoadScene(string sceneName) => Engine.next = sceneName;
    }
}
