// Stand-in for the Unity engine: the components, assets and values that src/ calls, as plain data.
// No rendering, audio output or input devices.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Moved each step by linearVelocity times the step; no other physics.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity { get; set; }
    }

    public class Collider2D : Component
    {
    }

    /// <summary>
    /// A box of its size around its object's position.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector3 a = transform.position;
            Vector3 b = other.transform.position;
            return System.Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2f
                && System.Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2f;
        }
    }

    /// <summary>
    /// isPlaying turns false once the clip's length has passed, unless it loops.
    /// </summary>
    public class AudioSource : Component
    {
        private bool _playing;
        private double _startedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying => _playing && (loop || Engine.Seconds - _startedAt < clip.length);

        public void Play()
        {
            _playing = true;
            _startedAt = Engine.Seconds;
        }

        public void Stop()
        {
            _playing = false;
        }
    }

    /// <summary>
    /// A blank named placeholder with a length.
    /// </summary>
    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    /// <summary>
    /// A blank named placeholder.
    /// </summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, int> _integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value)
        {
            _integers[name] = value;
        }

        public int GetInteger(string name) => _integers.GetValueOrDefault(name);
    }

    public class SpriteRenderer : Component
    {
        public bool flipX { get; set; }
    }

    /// <summary>
    /// Kept in memory only.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, float> Floats = new Dictionary<string, float>();

        public static float GetFloat(string key, float defaultValue) => Floats.GetValueOrDefault(key, defaultValue);

        public static void SetFloat(string key, float value)
        {
            Floats[key] = value;
        }

        internal static void Reset()
        {
            Floats.Clear();
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * System.Math.Clamp(t, 0f, 1f);
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0f, 0f);

        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;

        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);

        public override bool Equals(object other) => other is Vector2 vector && this == vector;

        public override int GetHashCode() => (x, y).GetHashCode();
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color
    {
        public float a;
    }
}
