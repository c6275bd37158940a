// A stand-in for the Unity engine, not Unity: the log, the clock, input, the camera, sprites and
// animation, with only the members the scripts in src/ call and the host's setters.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
    }

    public enum KeyCode
    {
        R
    }

    // Axes hold until set again; presses and the scroll last one frame.
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<object> pressed = new HashSet<object>();

        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool GetMouseButtonDown(int button) => pressed.Contains(button);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void PressButton(string buttonName) => pressed.Add(buttonName);
        public static void PressKey(KeyCode key) => pressed.Add(key);
        public static void PressMouseButton(int button) => pressed.Add(button);

        internal static void EndFrame()
        {
            pressed.Clear();
            mouseScrollDelta = new Vector2(0, 0);
        }
    }

    public class Camera : Component
    {
        // The screen is 800 by 600 pixels.
        const float pixelWidth = 800;
        const float pixelHeight = 600;

        public float orthographicSize = 5;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        // Orthographic: the screen centre is the camera's x, y and half the screen height is
        // orthographicSize.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unitsPerPixel = orthographicSize / (pixelHeight / 2f);
            Vector3 at = transform.position;
            return new Vector3(at.x + (p.x - pixelWidth / 2f) * unitsPerPixel, at.y + (p.y - pixelHeight / 2f) * unitsPerPixel, at.z + p.z);
        }
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
        public bool enabled = true;
    }

    // Clips are names with lengths; a looping clip is one of infinite length and never ends.
    public class Animation : Component
    {
        readonly Dictionary<string, float> clips = new Dictionary<string, float>();
        string clip;
        internal float time;

        public bool isPlaying => clip != null && time < clips.GetValueOrDefault(clip);

        public void AddClip(string clipName, float length) => clips[clipName] = length;

        public void Play(string clipName)
        {
            clip = clipName;
            time = 0;
        }

        public bool IsPlaying(string clipName) => clip == clipName && isPlaying;
    }
}
