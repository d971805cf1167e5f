// Stand-in for Unity's Android bridge (UnityEngine.AndroidJavaClass/AndroidJavaObject): no Java; calls are recorded, object results are new stand-ins, others defaults.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>The Java class name; for an object that a call returned, "Target.method" of that call.</summary>
        public readonly string ClassName;

        public AndroidJavaObject(string className, params object[] args)
            : this(className, args, true)
        {
        }

        // Unrecorded for a class reference or an object a call returned: nothing is constructed on the Java side.
        internal AndroidJavaObject(string className, object[] args, bool recordConstruction)
        {
            ClassName = className;
            if (recordConstruction)
            {
                Record("<init>", args);
            }
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return Result<ReturnType>(methodName);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return Result<ReturnType>(methodName);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            Record(fieldName, new object[0]);
            return Result<FieldType>(fieldName);
        }

        /// <summary>No Java reference is held, so there is nothing to release.</summary>
        public void Dispose()
        {
        }

        public override string ToString()
        {
            return "AndroidJavaObject(" + ClassName + ")";
        }

        private void Record(string member, object[] args)
        {
            SdkCallLog.Android.Add(new RecordedCall(ClassName, member, args));
        }

        private T Result<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(ClassName + "." + member, null, false);
            }
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className, null, false)
        {
        }
    }

    public static partial class Host
    {
        /// <summary>Test hook: every Android bridge call since the last world reset, in order. Target is the Java class
        /// (or "Class.member" for an object a call returned); Method is the method or static field name, "&lt;init&gt;" for new AndroidJavaObject.</summary>
        public static IReadOnlyList<RecordedCall> AndroidCalls
        {
            get { return SdkCallLog.Android; }
        }
    }
}
