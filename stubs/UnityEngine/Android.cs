// Stand-in for the platform side of the phone (the engine's AndroidJavaClass and AndroidJavaObject).
// Only the current activity is there: its Call logs the call and keeps it in `calls`. The ad
// networks behind those calls are not rebuilt; their answers reach the game by method name, as the
// platform's messages do (GameObject.SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public readonly List<string> calls = new List<string>();

        public void Call(string methodName, params object[] args)
        {
            string call = methodName + "(" + string.Join(", ", args) + ")";
            Debug.Log("Activity call " + call);
            calls.Add(call);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly AndroidJavaObject activity = new AndroidJavaObject();
        readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)activity;
            }
            throw new InvalidOperationException("No static field " + fieldName + " on " + className + " in this stand-in");
        }
    }
}
