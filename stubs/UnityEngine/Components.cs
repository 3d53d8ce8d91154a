// Stand-in for Unity (what Unity draws and plays, input, logging and attributes), not Unity: see README.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Any name can be set and read here, and an unset one reads false; Unity's Animator only
        /// holds the parameters its controller defines.
        /// </summary>
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class AudioClip : Object
    {
        public float length;

        /// <summary>
        /// Unity gives AudioClip no public constructor; clips come from AudioClip.Create or from
        /// assets.
        /// </summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    // The speaker: writes a line naming the clip
    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Writes a log line instead of playing audio.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => Host.Write($"[sound] {(clip == null ? "(no clip)" : clip.name)} on {name}");
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        /// <summary>
        /// Stays true until Stop, while Unity ends a non-looping system by itself.
        /// </summary>
        public bool isPlaying { get; private set; }
        public MainModule main => new MainModule { duration = duration };

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        public struct MainModule
        {
            public float duration { get; internal set; }
        }
    }

    public class Renderer : Behaviour { }

    public class SkinnedMeshRenderer : Renderer { }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(string name) => this.name = name;

        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color value) ? value : Color.black;
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Canvas : Behaviour { }

    public static class Debug
    {
        public static void Log(object message) => Host.Write(message?.ToString());
        public static void LogWarning(object message) => Host.Write("Warning: " + message);
        public static void LogError(object message) => Host.Write("Error: " + message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f) { }
    }

    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Space, Return, Escape, Tab, LeftShift, LeftControl
    }

    // Keys the host holds down, and the mouse moves it gives for a frame
    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static float mouseX, mouseY;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>
        /// Axes jump straight to -1, 0 or 1; Unity's GetAxis eases towards the keys' value.
        /// </summary>
        public static float GetAxis(string axisName) => axisName switch
        {
            "Horizontal" => Key(KeyCode.D) - Key(KeyCode.A),
            "Vertical" => Key(KeyCode.W) - Key(KeyCode.S),
            _ => GetAxisRaw(axisName)
        };

        public static float GetAxisRaw(string axisName) => axisName switch
        {
            "Mouse X" => mouseX,
            "Mouse Y" => mouseY,
            _ => GetAxis(axisName)
        };

        private static float Key(KeyCode key) => GetKey(key) ? 1f : 0f;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Application
    {
        public static void Quit() => Host.quitRequested = true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public abstract class PropertyAttribute : Attribute { }

    public sealed class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    public sealed class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.Serialization
{
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser { }
}

namespace UnityEngine.UIElements
{
    public class VisualElement { }
}

namespace UnityEngine.UI
{
    public class RawImage : Behaviour { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
        public UnityEngine.Color color = UnityEngine.Color.white;
    }
}

namespace Cinemachine
{
    public class CinemachineVirtualCamera : UnityEngine.Behaviour { }
}
