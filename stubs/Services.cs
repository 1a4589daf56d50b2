// Stand-in for Unity's engine services: Input (axes the host sets), Time, Debug, Resources (prefabs
// the host registers), Application (levels the host registers), PlayerPrefs (in memory),
// QualitySettings, ParticleSystem, and AndroidJavaClass/AndroidJavaObject, which only compile: the
// Android branches are never reached on this platform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        A,
        D,
        R,
        S,
        W,
        LeftShift
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android
    }

    public static class Input
    {
        public static float GetAxis(string axisName)
        {
            float value;
            return Engine.axes.TryGetValue(axisName, out value) ? value : 0;
        }

        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

        // The host has no keyboard: no key or button is ever down.
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetButtonDown(string buttonName) { return false; }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 0.02 s, so time is the frame count times 0.02; in Unity,
        /// deltaTime follows the real frame rate.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        public static float time { get { return Engine.frame * deltaTime; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            GameObject prefab;
            if (!Engine.prefabs.TryGetValue(path, out prefab)) return null;
            return typeof(T) == typeof(GameObject) ? prefab as T : prefab.GetComponent<T>();
        }
    }

    public static class Application
    {
        /// <summary>
        /// Fixed at LinuxPlayer, unlike Unity, which reports the platform the player actually runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string loadedLevelName { get; private set; }

        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            Engine.LoadLevel(name);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class QualitySettings
    {
        static int level;

        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; }
    }

    public class HideInInspector : Attribute
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop is called, whereas a non-looping Unity system stops by
        /// itself once it has finished.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AndroidJavaObject : IDisposable
    {
        public T Call<T>(string methodName) { throw new PlatformNotSupportedException(); }
        public T CallStatic<T>(string methodName) { throw new PlatformNotSupportedException(); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
