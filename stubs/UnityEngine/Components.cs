// Stand-in for the Unity engine, not the engine itself: the components and services
// that the game's scripts use. There is no renderer and no sound device: a material
// is a name and a colour, and AudioSource.Play prints the clip's name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        public Material material { get; set; }

        // Each copy of a renderer gets its own copy of its material.
        internal override Component CopyTo(GameObject owner)
        {
            var copy = (Renderer)base.CopyTo(owner);
            copy.material = new Material { name = material.name, color = material.color };
            return copy;
        }
    }

    public class Camera : Component
    {
        public Color backgroundColor { get; set; }
    }

    public class Collider : Component
    {
    }

    // An axis-aligned box round its object's world position.
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        internal bool Overlaps(BoxCollider other)
        {
            var gap = transform.position - other.transform.position;
            var reach = (size + other.size) * 0.5f;
            return Math.Abs(gap.x) < reach.x && Math.Abs(gap.y) < reach.y && Math.Abs(gap.z) < reach.z;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume;
        public float pitch;
        public bool loop;

        public void Play() => Console.WriteLine("sound " + clip.name);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // Kept in a plain text file in the working directory, a "key=value" line each.
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";

        // Read from the file once; written back on each change.
        static readonly Dictionary<string, int> prefs = File.Exists(file)
            ? File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            prefs[key] = value;
            File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class HideInInspectorAttribute : Attribute
    {
    }
}
