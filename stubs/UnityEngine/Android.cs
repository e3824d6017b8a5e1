// Stand-in for the Unity engine (not Unity's code): the phone's Java runtime as AndroidJavaObject sees it.
// No Java runs: it remembers the objects made and the calls on them, answers the few static fields the
// game reads, and keeps the intents handed to the current activity's startActivity.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        static readonly Dictionary<string, string> staticStrings = new Dictionary<string, string>
        {
            { "android.content.Intent.ACTION_EDIT", "android.intent.action.EDIT" },
            { "android.content.Intent.ACTION_VIEW", "android.intent.action.VIEW" },
        };
        static AndroidJavaObject activity = new AndroidJavaObject("android.app.Activity");

        /// <summary>The intents handed to the current activity's startActivity, in order.</summary>
        public static readonly List<AndroidJavaObject> startedActivities = new List<AndroidJavaObject>();

        public readonly string className;
        public readonly object[] constructorArgs;
        public readonly List<KeyValuePair<string, object[]>> calls = new List<KeyValuePair<string, object[]>>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            constructorArgs = args;
        }

        /// <summary>The arguments of the last call of the given method, or null.</summary>
        public object[] LastCall(string methodName)
        {
            for (int i = calls.Count - 1; i >= 0; i--)
            {
                if (calls[i].Key == methodName) return calls[i].Value;
            }
            return null;
        }

        public void Call(string methodName, params object[] args)
        {
            calls.Add(new KeyValuePair<string, object[]>(methodName, args));
            if (this == activity && methodName == "startActivity") startedActivities.Add((AndroidJavaObject)args[0]);
        }

        // the Java setters the game calls return their own object, as Intent's do
        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return this is T self ? self : default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)activity;
            string value;
            if (staticStrings.TryGetValue(className + "." + fieldName, out value)) return (T)(object)value;
            Debug.LogError("No static field " + className + "." + fieldName);
            return default(T);
        }

        // a static factory (such as Uri.parse) gives an object of the class made from its arguments
        public T CallStatic<T>(string methodName, params object[] args)
        {
            object made = new AndroidJavaObject(className, args);
            return made is T result ? result : default(T);
        }

        internal static void ResetRuntime()
        {
            activity = new AndroidJavaObject("android.app.Activity");
            startedActivities.Clear();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
