// Stand-in for Unity's bridge to Android, not Unity's code: there is no Java here. Each object
// records the calls made on it; a static field reads as its qualified name, and startActivity on
// the activity prints the intent it was handed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string className;

        private readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
            if (methodName == "startActivity")
            {
                Console.WriteLine("startActivity: " + args[0]);
            }
        }

        /// <summary>Returns this object, as the intent's builder methods do.</summary>
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return this is ReturnType self ? self : default;
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            string qualifiedName = className + "." + fieldName;
            if (typeof(FieldType) == typeof(string))
            {
                return (FieldType)(object)qualifiedName;
            }
            return (FieldType)(object)new AndroidJavaObject(qualifiedName);
        }

        private void Record(string methodName, object[] args)
        {
            calls.Add(methodName + "(" + string.Join(", ", args) + ")");
        }

        public override string ToString()
        {
            return className + " " + string.Join(" ", calls);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
