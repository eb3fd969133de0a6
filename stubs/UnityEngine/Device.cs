// Stand-in for the Unity engine's device side (UnityEngine): touches, the device model, the
// application (its platform, whether it plays or stands in the editor; OpenURL remembers and
// prints the address), PlayerPrefs kept in memory, and the Android Java bridge, which answers with
// the device id set here and throws on any other platform. The example and the tests set them as a
// device would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Ended
    }

    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }
    }

    public static class SystemInfo
    {
        public static string deviceModel = "Phone";
    }

    public static class Application
    {
        public static string bundleIdentifier = "com.example.game";
        public static RuntimePlatform platform = RuntimePlatform.Android;
        /// <summary>
        /// False in the editor with a scene open and the game not playing.
        /// </summary>
        public static bool isPlaying = true;
        /// <summary>
        /// The address OpenURL opened last.
        /// </summary>
        public static string openedURL;

        public static void OpenURL(string url)
        {
            openedURL = url;
            Console.WriteLine("OpenURL " + url);
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    public class AndroidJavaObject
    {
        /// <summary>
        /// The device's id, the value of every string the bridge is asked for.
        /// </summary>
        public static string deviceId = "device-id";

        public T Call<T>(string methodName, params object[] args)
        {
            return Answer<T>();
        }

        public T GetStatic<T>(string fieldName)
        {
            return Answer<T>();
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Answer<T>();
        }

        static T Answer<T>()
        {
            return (T)(typeof(T) == typeof(string) ? (object)deviceId : new AndroidJavaObject());
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            if (Application.platform != RuntimePlatform.Android)
                throw new InvalidOperationException("The Java bridge runs only on Android.");
        }
    }
}
