// Stand-in for the Unity engine (the host program, not rebuilt): time, input, screen, the
// application and the device, and the host's part that drives them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float timeScale { get; set; } = 1;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
        }

        internal static void Reset()
        {
            time = unscaledTime = deltaTime = unscaledDeltaTime = 0;
            timeScale = 1;
        }
    }

    public enum KeyCode { F, O }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static Vector3 acceleration { get { return Host.acceleration; } }
        public static Touch[] touches { get { return Host.touches; } }

        internal static void EndFrame() { down.Clear(); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width { get { return Host.screenWidth; } }
        public static int height { get { return Host.screenHeight; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        public static bool supportsAccelerometer { get { return Host.supportsAccelerometer; } }
    }

    public static class Application
    {
        public static string version { get { return "1.0"; } }
        public static string unityVersion { get { return "stand-in"; } }
        public static bool isPlaying { get { return true; } }
        public static int loadedLevel { get; internal set; }

        // Destroys what is not kept with DontDestroyOnLoad, lets the host build the level, then sends OnLevelWasLoaded.
        public static void LoadLevel(int index) { World.LoadLevel(index); }
    }

    public enum FullScreenMovieControlMode { CancelOnInput, Hidden }

    public enum FullScreenMovieScalingMode { AspectFit }

    // The device's movie player and activity indicator: written to the console.
    public static class Handheld
    {
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("[Handheld] PlayFullScreenMovie " + path);
        }

        public static void StopActivityIndicator() { Debug.Log("[Handheld] StopActivityIndicator"); }
    }

    /// <summary>
    /// The host's part: runs frames, feeds input, builds a level's objects when it is loaded, quits,
    /// and clears the world for a new start.
    /// </summary>
    public static class Host
    {
        public static int screenWidth = 1080;
        public static int screenHeight = 1920;
        public static bool supportsAccelerometer = true;
        public static Vector3 acceleration;
        public static Touch[] touches = new Touch[0];
        public static Action<int> levelBuilder;

        public static void Frame(float deltaTime = 1f / 60f) { World.Frame(deltaTime); }

        // The key goes down at the next frame and is held until KeyUp.
        public static void KeyDown(KeyCode key)
        {
            Input.down.Add(key);
            Input.held.Add(key);
        }

        public static void KeyUp(KeyCode key) { Input.held.Remove(key); }

        public static void Quit()
        {
            World.SendAll("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        // A new start: an empty world, time and input back at zero, PlayerPrefs read again from their file.
        public static void Reset()
        {
            World.Clear();
            Network.Clear();
            Resources.Unload();
            Time.Reset();
            Input.held.Clear();
            Input.down.Clear();
            Application.loadedLevel = 0;
            screenWidth = 1080;
            screenHeight = 1920;
            supportsAccelerometer = true;
            acceleration = Vector3.zero;
            touches = new Touch[0];
            levelBuilder = null;
            PlayerPrefs.Load();
        }
    }
}
