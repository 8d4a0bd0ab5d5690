// Stand-in for Unity's UnityEngine.AndroidJavaObject and AndroidJavaClass: this is no Android device, so every use throws (headless engine for .NET; not Unity's code).
// Only a test's own call to AndroidJavaClass.AnswerForTest makes one SDK call answer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected static Exception NoDevice()
        {
            return new Exception("no Android device here");
        }

        protected AndroidJavaObject()
        {
        }

        public void CallStatic(string methodName, params object[] args)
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
        private static readonly Dictionary<string, string> s_AnswersForTest = new Dictionary<string, string>();
        private readonly string _className;

        // Test only: CallStatic<string>(method, apiName, ...) on className answers answer; null takes it back.
        public static void AnswerForTest(string className, string apiName, string answer)
        {
            s_AnswersForTest.Remove(className + "/" + apiName);
            if (null != answer)
            {
                s_AnswersForTest[className + "/" + apiName] = answer;
            }
        }

        public AndroidJavaClass(string className)
        {
            foreach (var key in s_AnswersForTest.Keys)
            {
                if (key.StartsWith(className + "/", StringComparison.Ordinal))
                {
                    _className = className;
                    return;
                }
            }
            throw NoDevice();
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            string answer;
            if (typeof(ReturnType) != typeof(string) || args.Length == 0 || !s_AnswersForTest.TryGetValue(_className + "/" + args[0], out answer))
            {
                throw NoDevice();
            }
            return (ReturnType)(object)answer;
        }
    }
}
