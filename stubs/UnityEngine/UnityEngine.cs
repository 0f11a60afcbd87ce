// A stand-in for the Unity engine and for the native Android ad and pay side that src/ reaches
// through AndroidJavaClass; it is neither. It holds the members src/ calls, plus UnityHost.Step
// (one frame) and UnityHost.SendMessage (UnitySendMessage) for the host that drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Object
    {
        public string name { get; set; }

        // There are no scenes here, so there is nothing to keep across them.
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class GameObject : Object
    {
        internal readonly List<MonoBehaviour> components = new List<MonoBehaviour>();

        public GameObject()
        {
            UnityHost.objects.Add(this);
        }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            UnityHost.Invoke(component, "Awake");
            return component;
        }
    }

    public class MonoBehaviour : Object
    {
        public GameObject gameObject { get; internal set; }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine(methodName, null);
        }

        public void StartCoroutine(string methodName, object value)
        {
            MethodInfo method = GetType().GetMethod(methodName, UnityHost.Any);
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            UnityHost.Resume((IEnumerator)method.Invoke(this, args));
        }
    }

    public class WaitForSeconds
    {
        internal readonly float until;

        public WaitForSeconds(float seconds)
        {
            until = Time.realtimeSinceStartup + seconds;
        }
    }

    public static class Time
    {
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Input
    {
        // The host sets it to stand for fingers on the screen.
        public static int touchCount { get; set; }
    }

    /// <summary>
    /// What Unity's player loop does here: frames, coroutines and UnitySendMessage.
    /// </summary>
    public static class UnityHost
    {
        internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        /// <summary>
        /// One frame: moves the clock by the seconds given, calls Update on every component, then
        /// resumes the coroutines whose wait is over.
        /// </summary>
        public static void Step(float seconds)
        {
            Time.realtimeSinceStartup += seconds;
            foreach (GameObject gameObject in objects.ToArray())
                foreach (MonoBehaviour component in gameObject.components.ToArray())
                    Invoke(component, "Update");
            foreach (IEnumerator coroutine in coroutines.ToArray())
            {
                WaitForSeconds wait = coroutine.Current as WaitForSeconds;
                if (wait != null && Time.realtimeSinceStartup < wait.until)
                    continue;
                coroutines.Remove(coroutine);
                Resume(coroutine);
            }
        }

        /// <summary>
        /// UnitySendMessage: calls the method on the components of every object of that name.
        /// </summary>
        public static void SendMessage(string objectName, string methodName, string value)
        {
            foreach (GameObject gameObject in objects.ToArray())
                if (gameObject.name == objectName)
                    foreach (MonoBehaviour component in gameObject.components.ToArray())
                        Invoke(component, methodName, value);
        }

        internal static void Resume(IEnumerator coroutine)
        {
            if (coroutine.MoveNext())
                coroutines.Add(coroutine);
        }

        internal static void Invoke(MonoBehaviour component, string methodName, params object[] args)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, Any);
            if (method != null)
                method.Invoke(component, args.Length == 0 ? null : args);
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        /// <summary>
        /// Every native call, as "class.method(arguments)", in order.
        /// </summary>
        public static readonly List<string> Calls = new List<string>();

        private const string AdHelper = "com.AdHelperProxy.UparpuADHelperProxy";
        private static string adHandleName;
        private static bool videoReady;
        private readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Dispose()
        {
        }

        public override string ToString()
        {
            return className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Native(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)Native(methodName, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)Native(fieldName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return (T)Native(methodName, args);
        }

        // The native side: the ad helper loads and plays one video at a time and reports it watched
        // to the registered object; the pay SDK only records, it never reports a payment itself.
        private object Native(string member, params object[] args)
        {
            string key = className + "." + member;
            string call = key + "(" + string.Join(", ", args) + ")";
            Calls.Add(call);
            Debug.Log("native " + call);
            switch (key)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity":
                    return new AndroidJavaObject("android.app.Activity");
                case "android.app.Activity.getWindow":
                    return new AndroidJavaObject("android.view.Window");
                case "com.sdkcall.UnityCall.setHandleName":
                    adHandleName = (string)args[1];
                    break;
                case AdHelper + ".requestVideoAd":
                    videoReady = true;
                    break;
                case AdHelper + ".isVideoAdReady":
                    return videoReady;
                case AdHelper + ".showVideoAd":
                    if (videoReady)
                    {
                        videoReady = false;
                        UnityHost.SendMessage(adHandleName, "handleResult", "1");
                    }
                    break;
            }
            return null;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
