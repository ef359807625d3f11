// Stand-in for the Unity engine: AndroidJavaObject / AndroidJavaClass. Every call goes to AndroidJavaObject.Handler,
// which the Android stand-in sets; without a handler the call is logged and answers default(T).
using System;

namespace UnityEngine
{
    // kind: "new" (constructor; member = class name), "Call", "CallStatic", "GetStatic".
    // returnType is null for void calls, constructors and sets. The result is converted to the return type if it fits.
    public delegate object AndroidJavaHandler(AndroidJavaObject target, string kind, string member, object[] args, Type returnType);

    public class AndroidJavaObject
    {
        public static AndroidJavaHandler Handler;

        public string ClassName { get; protected set; }
        public object Tag;   // free for the handler: whatever stands behind this object

        protected AndroidJavaObject() { }
        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
            Forward("new", className, args, null);
        }

        object Forward(string kind, string member, object[] args, Type returnType)
        {
            AndroidJavaHandler h = Handler;
            if (h == null)
            {
                Debug.Log("AndroidJavaObject " + kind + " " + ClassName + "." + member + " (no Android handler)");
                return null;
            }
            return h(this, kind, member, args ?? new object[0], returnType);
        }
        static T As<T>(object r)
        {
            if (r is T t) return t;
            if (r == null) return default(T);
            try { return (T)Convert.ChangeType(r, typeof(T)); } catch { return default(T); }
        }

        public void Call(string methodName, params object[] args) { Forward("Call", methodName, args, null); }
        public T Call<T>(string methodName, params object[] args) { return As<T>(Forward("Call", methodName, args, typeof(T))); }
        public void CallStatic(string methodName, params object[] args) { Forward("CallStatic", methodName, args, null); }
        public T GetStatic<T>(string fieldName) { return As<T>(Forward("GetStatic", fieldName, null, typeof(T))); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { ClassName = className; }
    }
}
