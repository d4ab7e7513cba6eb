// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Events, TMPro): the value types and the
// components the game's scripts use. Nothing is drawn or played: sounds print as they play, the player's
// `look` reads sprites, texts, buttons and images, and the Animator moves between the states that the scene's
// table gives it, as its controller asset would.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y) : this(x, y, 0) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0f, 1f); }
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Ignores tags: it takes the first enabled camera on an active object, where Unity's
        /// Camera.main wants the MainCamera tag.
        /// </summary>
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); } }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// Orthographic and unrotated only, unlike Unity's, which also handles perspective cameras.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * orthographicSize * aspect, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(((p.x - c.x) / (orthographicSize * aspect) + 1) / 2 * Screen.width, ((p.y - c.y) / orthographicSize + 1) / 2 * Screen.height, p.z - c.z);
        }
    }

    public struct AnimatorStateInfo
    {
        public int shortNameHash { get; internal set; }
    }

    public class Animator : Behaviour
    {
        /// <summary>The controller's part: a parameter's setting, as "state=1", or a trigger's name, leads to the state named.</summary>
        public Dictionary<string, string> states = new Dictionary<string, string>();
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        int current;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name)
                    h = (h ^ c) * 16777619;
                return h;
            }
        }

        public int GetInteger(string name) { return integers.TryGetValue(name, out var v) ? v : 0; }
        /// <summary>A layer only changes what is drawn, and nothing is drawn here.</summary>
        public void SetLayerWeight(int layer, float weight) { }

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
            Go(name + "=" + value);
        }

        public void SetTrigger(string name) { Go(name); }

        /// <summary>
        /// The layer index is ignored and one state serves all layers, where Unity keeps one per
        /// layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { shortNameHash = current }; }

        /// <summary>
        /// The state switches at once and shows in the next GetCurrentAnimatorStateInfo; in Unity
        /// the change waits for the Animator's next update.
        /// </summary>
        void Go(string key)
        {
            if (states != null && states.TryGetValue(key, out var state))
                current = StringToHash(state);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;

        public void Play() { PlayOneShot(clip); }
        public void PlayOneShot(AudioClip clip) { Console.WriteLine("♪ " + clip?.name + " (volume " + volume.ToString("0.##") + ", pitch " + pitch.ToString("0.##") + ")"); }
    }

    public class ParticleSystem : Component { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public static class Physics2D
    {
        /// <summary>The first enabled circle collider of an active object that holds the point.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            // Circle colliders only, without offset or layer mask; Unity's OverlapPoint tests
            // every 2D collider shape.
            foreach (var c in Object.FindObjectsOfType<CircleCollider2D>().Where(c => c.enabled))
            {
                Vector3 s = c.transform.lossyScale, d = c.transform.position - (Vector3)point;
                d.z = 0;
                if (d.magnitude <= c.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)))
                    return c;
            }
            return null;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (var l in listeners.ToList())
                Host.Guard(() => l());
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        [SerializeField] float fill = 1;

        /// <summary>Kept within 0..1, as Unity keeps it.</summary>
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp(value, 0, 1); } }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        readonly ButtonClickedEvent clicked = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return clicked; } }
    }
}

namespace TMPro
{
    /// <summary>
    /// Derived from UI.Text here, so GetComponent&lt;Text&gt;() finds it, unlike TextMeshPro, whose
    /// component is not a UI.Text.
    /// </summary>
    public class TextMeshProUGUI : UnityEngine.UI.Text { }
}
