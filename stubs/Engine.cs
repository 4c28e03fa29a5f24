// Stand-in for the Unity engine, which is not on these machines: its values, time, input, physics,
// camera, renderers, audio and logs, plain and undrawn, as the game's scripts call them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 0 ? this / magnitude : zero;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    /// <summary>A rotation, kept as its Euler angles.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => default;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public override string ToString() => $"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})";
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Min(float a, float b) => Math.Min(a, b);
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so every run draws the same numbers, unlike Unity, which picks a
        /// different seed each run.
        /// </summary>
        private static System.Random random = new System.Random(0);
        public static void InitState(int seed) => random = new System.Random(seed);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static int Range(int min, int max) => random.Next(min, max);
    }

    /// <summary>Set by the loop each frame.</summary>
    public static class Time
    {
        public static float time;
        public static float deltaTime;
    }

    public enum KeyCode { Space, Escape }

    public static class Input
    {
        /// <summary>True in the frame after Loop.PressKey.</summary>
        public static bool GetKeyDown(KeyCode key) => Loop.keys.Contains(key);
    }

    public static class Application
    {
        /// <summary>Ends the run: the example stops reading commands.</summary>
        public static void Quit() => Loop.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Editor drawing: nothing here.</summary>
    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, unlike Unity, which adds the required component when this one is
        /// added.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        /// <summary>
        /// Scales by the object's own x scale alone, while Unity scales a sphere collider by the
        /// largest axis of its world scale.
        /// </summary>
        internal float worldRadius => radius * transform.localScale.x;
        internal bool Overlaps(Vector3 center, float otherRadius) => Vector3.Distance(transform.position, center) < worldRadius + otherRadius;
    }

    /// <summary>Moves its object by its velocity each frame.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public static class LayerMask
    {
        /// <summary>The layer names of the project, set by the example.</summary>
        public static Dictionary<string, int> layers = new Dictionary<string, int>();
        /// <summary>
        /// An unknown layer name throws here, while Unity leaves that name out of the mask.
        /// </summary>
        public static int GetMask(params string[] layerNames) => layerNames.Sum(layerName => 1 << layers[layerName]);
    }

    public static class Physics
    {
        /// <summary>The enabled colliders on the mask's layers that touch the sphere, as many as results holds.</summary>
        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask)
        {
            SphereCollider[] found = Loop.Live<SphereCollider>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0 && c.Overlaps(position, radius)).Take(results.Length).ToArray();
            found.CopyTo(results, 0);
            return found.Length;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first live camera, with no tag check, while Unity's main is the enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();

        /// <summary>Pixels on a 1280 x 720 screen with a 60-degree view, depth in z.</summary>
        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 d = point - transform.position, angles = transform.eulerAngles * (float)(Math.PI / 180);
            double x = d.x * Math.Cos(angles.y) - d.z * Math.Sin(angles.y), z = d.x * Math.Sin(angles.y) + d.z * Math.Cos(angles.y);
            double y = d.y * Math.Cos(angles.x) + z * Math.Sin(angles.x);
            z = z * Math.Cos(angles.x) - d.y * Math.Sin(angles.x);
            double focal = 360 / Math.Tan(Math.PI / 6);
            return new Vector3((float)(640 + focal * x / z), (float)(360 + focal * y / z), (float)z);
        }
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
    }

    public class Renderer : Component
    {
        public Material[] materials;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }
}
