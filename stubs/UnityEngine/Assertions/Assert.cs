// Stand-in for Unity's UnityEngine.Assertions (Assert, AssertionException) (headless engine for .NET; not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage)
            : base(userMessage == null ? message : message + "\n" + userMessage)
        {
        }
    }

    public static class Assert
    {
        private static void Fail(string message, string userMessage)
        {
            throw new AssertionException(message, userMessage);
        }

        public static void IsTrue(bool condition, string message = null)
        {
            if (!condition)
            {
                Fail("Value was False", message);
            }
        }

        public static void IsNotNull<T>(T value, string message = null) where T : class
        {
            if (IsNullLike(value))
            {
                Fail("Value was Null", message);
            }
        }

        public static void AreEqual<T>(T expected, T actual, string message = null)
        {
            if (!EqualityComparer<T>.Default.Equals(expected, actual) && !(IsNullLike(expected) && IsNullLike(actual)))
            {
                Fail("Values are not equal.\nExpected: " + expected + " == " + actual, message);
            }
        }

        private static bool IsNullLike(object value)
        {
            Object o = value as Object;
            return value == null || (!ReferenceEquals(o, null) && o == null);
        }
    }
}
