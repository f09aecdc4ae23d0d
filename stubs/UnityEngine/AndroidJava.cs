// Stand-in for Unity's Android Java bridge: prints each Java object, class, call and static field the game uses; runs no Java.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string name;

        public AndroidJavaObject(string className, params object[] args) : this(className)
        {
            Console.WriteLine("[Android] new " + className + "(" + FormatArgs(args) + ")");
        }

        // Names an object without printing: for AndroidJavaClass and for call results.
        private protected AndroidJavaObject(string name)
        {
            this.name = name;
        }

        public void Call(string method, params object[] args)
        {
            Console.WriteLine("[Android] " + name + "." + method + "(" + FormatArgs(args) + ")");
        }

        // An object result is this object (as the Intent setters return the Intent).
        public T Call<T>(string method, params object[] args)
        {
            Call(method, args);
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)this;
            }
            return default(T);
        }

        public T CallStatic<T>(string method, params object[] args)
        {
            Console.WriteLine("[Android] static " + name + "." + method + "(" + FormatArgs(args) + ")");
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(name + "." + method + "()");
            }
            return default(T);
        }

        // A string field reads as its own name (e.g. "ACTION_SEND"); an object field is an object named after it.
        public T GetStatic<T>(string field)
        {
            Console.WriteLine("[Android] static field " + name + "." + field);
            if (typeof(T) == typeof(string))
            {
                return (T)(object)field;
            }
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(name + "." + field);
            }
            return default(T);
        }

        public override string ToString()
        {
            return name;
        }

        private static string FormatArgs(object[] args)
        {
            if (args == null)
            {
                return "";
            }
            string[] parts = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                object arg = args[i];
                if (arg == null)
                {
                    parts[i] = "null";
                }
                else if (arg is string)
                {
                    parts[i] = "\"" + arg + "\"";
                }
                else
                {
                    parts[i] = System.Convert.ToString(arg, CultureInfo.InvariantCulture);
                }
            }
            return string.Join(", ", parts);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
            Console.WriteLine("[Android] class " + className);
        }
    }
}
