// Part of the stand-in for the Unity engine: the parts that would draw or sound. They keep their
// values and timing but output nothing: Camera, Renderer, ParticleSystem, Animator, AudioSource,
// AudioClip, LensFlare, Light, TextMesh, Texture2D, GUI, GUIStyle and Gizmos.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Camera.main is the first enabled camera on an active scene object tagged "MainCamera".
    /// The projection is a plain orthographic one: the camera's pixel rect (rect times the screen)
    /// shows 2 * orthographicSize world units from bottom to top, centred on the camera position,
    /// along the camera's right and up axes; a screen point's z is the distance along forward.
    /// ScreenPointToRay starts at the matching point of the camera plane and looks along forward.
    /// </summary>
    public class Camera : Behaviour
    {
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public float orthographicSize { get; set; } = 5f;

        public static Camera main
        {
            get
            {
                foreach (Object o in Host.Live(typeof(Camera)))
                    if (o is Camera c && c.isEnabled && c.go.tag == "MainCamera") return c;
                return null;
            }
        }

        void Frame(out float cx, out float cy, out float k)
        {
            float w = rect.width * Screen.width, h = rect.height * Screen.height;
            cx = rect.x * Screen.width + w / 2f;
            cy = rect.y * Screen.height + h / 2f;
            k = orthographicSize > 0f && h > 0f ? h / (2f * orthographicSize) : 1f;   // pixels per world unit
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Frame(out float cx, out float cy, out float k);
            Transform t = transform;
            Vector3 d = position - t.position;
            return new Vector3(cx + Vector3.Dot(d, t.right) * k, cy + Vector3.Dot(d, t.up) * k, Vector3.Dot(d, t.forward));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Frame(out float cx, out float cy, out float k);
            Transform t = transform;
            return new Ray(t.position + t.right * ((position.x - cx) / k) + t.up * ((position.y - cy) / k), t.forward);
        }
    }

    /// <summary>Draws nothing; bounds are whatever the host set.</summary>
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Bounds bounds { get; set; }
    }

    public class MeshRenderer : Renderer { }

    /// <summary>Emits nothing: Play starts a run of duration game seconds (until Stop when looping).</summary>
    public class ParticleSystem : Component
    {
        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public bool enableEmission { get; set; } = true;
        [NonSerialized] bool playing;
        [NonSerialized] double startTime;

        public bool isPlaying => playing && go.activeInHierarchy && (loop || Time.now - startTime < duration);

        /// <summary>Plays this system and those below it (withChildren is always true here).</summary>
        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) { p.playing = true; p.startTime = Time.now; }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = false;
        }
    }

    /// <summary>Keeps the parameters it is given; nothing is animated.</summary>
    public class Animator : Behaviour
    {
        [NonSerialized] Dictionary<string, bool> bools;

        public void SetBool(string name, bool value) => (bools ??= new Dictionary<string, bool>())[name] = value;
        public bool GetBool(string name) => bools != null && bools.TryGetValue(name, out bool v) && v;
    }

    /// <summary>Sounds nothing: a played clip counts as playing for clip.length game seconds unless looping,
    /// while the source is enabled and its object active.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        [NonSerialized] bool playing;
        [NonSerialized] double startTime;

        bool Audible => !IsNull(this) && isEnabled && go.activeInHierarchy;

        public bool isPlaying => playing && Audible && !IsNull(clip) && (loop || Time.now - startTime < clip.length);

        public void Play()
        {
            if (!Audible) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            playing = true;
            startTime = Time.now;
        }

        public void Pause() => playing = false;
        public void Stop() => playing = false;
    }

    public class AudioClip : Object
    {
        public float length { get; }

        /// <summary>A placeholder clip of the given length in seconds.</summary>
        public AudioClip(string name, float length) { objName = name; this.length = length; }
    }

    public class LensFlare : Behaviour
    {
        public float brightness { get; set; } = 1f;
        public float fadeSpeed { get; set; } = 3f;
    }

    public enum LightShadows { None, Soft }

    public class Light : Behaviour
    {
        public LightShadows shadows { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public enum TextureWrapMode { Repeat }

    public class Texture : Object
    {
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public enum TextAnchor { LowerRight }

    [Serializable]
    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    [Serializable]
    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    /// <summary>Immediate-mode GUI: draws nothing.</summary>
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static string TextField(Rect position, string text, GUIStyle style) => text;
    }

    /// <summary>Editor drawing aids: draw nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
