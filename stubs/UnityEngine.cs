// Stand-in for the Unity engine (UnityEngine): only the members that src/ calls, with no rendering,
// physics or picking. A host or test builds the object hierarchy and holds keys down by hand.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0f, 0f);
        /// <summary>
        /// Compares the components exactly, so vectors that differ only by float rounding are
        /// unequal in this stub, unlike Unity, whose == on Vector2 treats approximately equal
        /// vectors as equal.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public override bool Equals(object o) => o is Vector2 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y);
        public override string ToString() => $"({x}, {y})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    public class GameObject
    {
        public string name;
        public Transform transform { get; }
        public GameObject gameObject => this;
        public GameObject(string name) { this.name = name; transform = new Transform(this); }
    }

    public class Transform
    {
        readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public GameObject gameObject { get; }
        public Vector3 eulerAngles { get; set; }
        public Transform(GameObject gameObject) { this.gameObject = gameObject; }

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
            }
        }

        /// <summary>The child at a path of names joined by '/', or null.</summary>
        public Transform FindChild(string path)
        {
            var found = this;
            foreach (var name in path.Split('/'))
            {
                found = found.children.FirstOrDefault(c => c.gameObject.name == name);
                if (found == null) return null;
            }
            return found;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
        public static void LogErrorFormat(string format, params object[] args) => Console.Error.WriteLine(format, args);
    }

    /// <summary>
    /// Holds only the letters, numbered from 0 in this stub, unlike Unity's KeyCode, which has many
    /// more keys and gives A the value 97.
    /// </summary>
    public enum KeyCode { A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public static class Input
    {
        /// <summary>The keys that a host or test holds down.</summary>
        public static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => heldKeys.Contains(key);
    }
}
