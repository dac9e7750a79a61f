// Stand-in for Unity's engine: AndroidJavaClass / AndroidJavaObject hand the game's Java calls on the
// current activity to the phone's stand-in (stubs/Android), which answers through UnitySendMessage.
using System;

namespace UnityEngine
{
    /// <summary>The phone's Java side: the current activity's methods.</summary>
    public interface IAndroidJavaSide
    {
        object Call(string methodName, object[] args);
    }

    public class AndroidJavaObject : IDisposable
    {
        /// <summary>The current activity's side; the start sets it.</summary>
        public static IAndroidJavaSide JavaSide;

        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Forward(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            object result = Forward(methodName, args);
            return result is ReturnType ? (ReturnType)result : default(ReturnType);
        }

        object Forward(string methodName, object[] args)
        {
            if (JavaSide == null)
            {
                Debug.LogWarning("No Java side for " + className + "." + methodName);
                return null;
            }
            return JavaSide.Call(methodName, args ?? new object[0]);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(FieldType) == typeof(AndroidJavaObject))
            {
                return (FieldType)(object)new AndroidJavaObject(fieldName);
            }
            return default(FieldType);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    /// <summary>How the Java side answers: UnitySendMessage(object name, method, text).</summary>
    public static class UnityPlayer
    {
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            GameObject target = GameObject.Find(objectName);
            if (target == null)
            {
                Debug.LogWarning("UnitySendMessage: no object " + objectName);
                return;
            }
            target.SendMessage(methodName, message, SendMessageOptions.DontRequireReceiver);
        }
    }
}
