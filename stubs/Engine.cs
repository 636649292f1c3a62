// Stand-in for Unity's Time, Screen, Input, Application, Debug, GUI and audio. The host sets what
// the player's device would give; a playing sound and a log line are written on the console.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public const float deltaTime = 0.02f;
        public static float time;
        public static int frameCount;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public struct Touch
    {
        public int fingerId;
        // In screen pixels from the bottom-left.
        public Vector2 position;
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName)
        {
            float value;
            axes.TryGetValue(axisName, out value);
            return value;
        }
    }

    public static class Application
    {
        public static bool isEditor;
        public static string loadedLevelName;

        // The level loads once this frame is over.
        public static void LoadLevel(string name)
        {
            PlayerLoop.levelToLoad = name;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            PlayerLoop.Print(message.ToString());
        }
    }

    public class GUIStyle
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    // Nothing is drawn; a button is pressed when the host's click lies in it.
    public static class GUI
    {
        public static void Box(Rect position, string text)
        {
        }

        public static bool Button(Rect position, string text)
        {
            return PlayerLoop.click.HasValue && position.Contains(PlayerLoop.click.Value);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
        }
    }

    public class AudioClip : Object
    {
    }

    // The console stands for the speaker; a disabled source plays nothing.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = enabled && clip != null;
            if (isPlaying)
                PlayerLoop.Print("sound " + clip.name + (loop ? " (loop)" : ""));
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (enabled && clip != null)
                PlayerLoop.Print("sound " + clip.name);
        }
    }
}
