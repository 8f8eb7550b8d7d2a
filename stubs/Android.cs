// Stand-in for the Android bridge (UnityEngine.AndroidJavaClass/AndroidJavaObject): every call is
// printed as "android: <class>.<method>(<args>)". Nothing answers by itself: GetParamOf answers the
// online parameters set in AndroidDevice.Params (empty text when unset), every other typed call the
// type's default. The device's replies come back through the host (UnitySendMessage).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public static class AndroidDevice
    {
        public static readonly Dictionary<string, string> Params = new Dictionary<string, string>();
    }

    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public override string ToString() => className;

        public void Call(string methodName, params object[] args) => Print(methodName, args);

        public T Call<T>(string methodName, params object[] args) => Answer<T>(methodName, args);

        public void CallStatic(string methodName, params object[] args) => Print(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(methodName, args);

        public T GetStatic<T>(string fieldName) =>
            typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default(T);

        T Answer<T>(string methodName, object[] args)
        {
            Print(methodName, args);
            if (methodName == "GetParamOf" && typeof(T) == typeof(string))
            {
                return (T)(object)(AndroidDevice.Params.TryGetValue((string)args[0], out string value) ? value : string.Empty);
            }
            return default(T);
        }

        void Print(string methodName, object[] args) =>
            Engine.Out.WriteLine("android: " + className + "." + methodName + "("
                + string.Join(", ", args.Select(a => a == null ? "null" : Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");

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
}
