/*
 * Base for singletons that call static members of one Java class on Android. Each subclass names
 * the class, and every call opens an AndroidJavaClass for it, invokes the member and disposes the
 * handle. In the editor, calls return at once. On any exception the error is logged and typed
 * calls return the default value, so callers get null, false or 0 instead of an exception.
 */
using System;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.nativecode.android
{
    /// <summary>.
    /// 这是一个代理类，调用Class<T>的静态方法作为安卓和Unity之间的代理
    /// </summary>
    public abstract class JavaClassStaticAgent<T> where T : class, new()
    {
        private static T _instance;

        protected abstract string JavaClassName { get; }

        /// <summary>
        /// Created on first use with new T(); subclasses' static methods reach the instance members
        /// through it.
        /// </summary>
        protected static T Singleton => _instance ?? (_instance = new T());

        protected void CallStatic(string methodName, params object[] args)
        {
            try
            {
                if (Application.isEditor)
                {
                    return;
                }

                // The using block releases the Java class reference after each call, so no handle
                // is kept between calls.
                using (var cls = new AndroidJavaClass(JavaClassName))
                {
                    cls.CallStatic(methodName, args);
                }
            }
            catch (Exception ex)
            {
                LogManager.LogError("Could not get class " + JavaClassName);
                LogManager.LogException(ex);
            }
        }

        protected ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            try
            {
                if (Application.isEditor)
                {
                    return default(ReturnType);
                }

                using (var cls = new AndroidJavaClass(JavaClassName))
                {
                    return cls.CallStatic<ReturnType>(methodName, args);
                }
            }
            catch (Exception ex)
            {
                LogManager.LogError("Could not call class method " + methodName + " of class " + JavaClassName);
                LogManager.LogException(ex);
                return default(ReturnType);
            }
        }

        protected ReturnType GetStatic<ReturnType>(string fieldName)
        {
            try
            {
                if (Application.isEditor)
                {
                    return default(ReturnType);
                }

                using (var cls = new AndroidJavaClass(JavaClassName))
                {
                    cls.GetStatic<ReturnType>(fieldName);
                    return cls.GetStatic<ReturnType>(fieldName);
                }
            }
            catch (Exception ex)
            {
                LogManager.LogError("Could not get class field " + fieldName + " of class " + JavaClassName);
                LogManager.LogException(ex);
                return default(ReturnType);
            }
        }
    }
}
