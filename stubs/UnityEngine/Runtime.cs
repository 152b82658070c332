// Stand-in for Unity's static services: Time, Input, Cursor, Screen, Application, Debug, Resources
// and the script attributes. The host sets the frame's input through the extra Set*/Press* members.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { None, Space, K, O, P, Q, V, X }
    public enum CursorLockMode { None, Locked, Confined }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly bool[] held = new bool[3], released = new bool[3];

        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }

        /// <summary>Host: the key goes down this frame.</summary>
        public static void PressKey(KeyCode k) => down.Add(k);
        /// <summary>Host: the key comes up this frame.</summary>
        public static void ReleaseKey(KeyCode k) => up.Add(k);
        /// <summary>Host: holds an axis at a value until set again.</summary>
        public static void SetAxis(string axis, float value) => axes[axis] = value;
        /// <summary>Host: holds or releases a mouse button; a release shows in GetMouseButtonUp for one frame.</summary>
        public static void SetMouseButton(int button, bool isHeld)
        {
            if (held[button] && !isHeld) released[button] = true;
            held[button] = isHeld;
        }

        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            Array.Clear(released, 0, 3);
            mouseScrollDelta = Vector2.zero;
        }
        internal static void Reset()
        {
            EndFrame(); axes.Clear(); Array.Clear(held, 0, 3);
            mousePosition = Vector3.zero;
        }

        static KeyCode Code(string name) => Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None;
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyDown(string name) => down.Contains(Code(name));
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        /// <summary>
        /// Only "Jump", mapped to Space, can report true here, unlike Unity, which reads the
        /// buttons set up in its input settings.
        /// </summary>
        public static bool GetButtonDown(string button) => button == "Jump" && down.Contains(KeyCode.Space);
        /// <summary>
        /// An axis that was never set reads 0 in this stub, unlike Unity, which throws for an axis
        /// that is not set up.
        /// </summary>
        public static float GetAxis(string axis) => axes.TryGetValue(axis, out float v) ? v : 0;
        /// <summary>
        /// Returns the same value as GetAxis, unlike Unity, where GetAxisRaw skips the smoothing
        /// that GetAxis applies.
        /// </summary>
        public static float GetAxisRaw(string axis) => GetAxis(axis);
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonUp(int button) => released[button];
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080, unlike Unity, which reports the actual window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Application
    {
        /// <summary>Set by Quit; the host reads it and ends.</summary>
        public static bool isQuitting { get; internal set; }
        public static void Quit() => isQuitting = true;
    }

    public static class Debug
    {
        /// <summary>Where Log and LogError write; the host may swap it.</summary>
        public static TextWriter output = Console.Out;
        public static void Log(object message) => output.WriteLine(message);
        public static void LogError(object message) => output.WriteLine("Error: " + message);
        /// <summary>
        /// Does nothing here, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.json beside the program: the asset's public fields as JSON.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            var asset = JsonSerializer.Deserialize<T>(File.ReadAllText(file), new JsonSerializerOptions { IncludeFields = true });
            asset.name = path;
            return asset;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}
