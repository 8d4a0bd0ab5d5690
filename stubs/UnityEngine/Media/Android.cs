// Stand-in for Unity's UnityEngine.AndroidJavaObject and AndroidJavaClass: this is no Android device, so every use throws (headless engine for .NET; not Unity's code).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected static Exception NoDevice()
        {
            return new Exception("no Android device here");
        }

        public AndroidJavaObject(string className, params object[] args)
        {
            throw NoDevice();
        }

        protected AndroidJavaObject()
        {
        }

        public void Call(string methodName, params object[] args)
        {
            throw NoDevice();
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            throw NoDevice();
        }

        public void CallStatic(string methodName, params object[] args)
        {
            throw NoDevice();
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            throw NoDevice();
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            throw NoDevice();
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            throw NoDevice();
        }
    }
}
