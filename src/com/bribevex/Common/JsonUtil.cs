/*
 * Reads JSON from a file or a string with Unity's JsonUtility and writes objects back to JSON.
 * Results derived from JsonData get PostImportData called before they are returned. A missing
 * file, empty input or a parse exception gives null with a log instead of an exception.
 */
using System;
using System.IO;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// Json 读写：按 Unity 的序列化规则（公有字段与 [SerializeField]），导入后调用 PostImportData
    /// </summary>
    public static class JsonUtil
    {
        public static T ImportFromJsonFullPath<T>(string fullPath) where T : class
        {
            if (string.IsNullOrEmpty(fullPath) || !File.Exists(fullPath))
            {
                LogManager.LogWarning("Json file not found: ", fullPath);
                return null;
            }
            return ImportFromJsonContent(File.ReadAllText(fullPath), typeof(T)) as T;
        }

        public static object ImportFromJsonContent(string json, Type type)
        {
            // Empty JSON or a null type returns null without any log, unlike a missing file or a
            // parse error.
            if (string.IsNullOrEmpty(json) || null == type)
            {
                return null;
            }
            try
            {
                var data = JsonUtility.FromJson(json, type);
                var jsonData = data as JsonData;
                if (null != jsonData)
                {
                    jsonData.PostImportData();
                }
                return data;
            }
            catch (Exception e)
            {
                LogManager.LogError("Can't import json of ", type, ": ", e.Message);
                return null;
            }
        }

        public static string ToJson(object data, bool prettyPrint)
        {
            // A null object gives an empty string.
            return null == data ? string.Empty : JsonUtility.ToJson(data, prettyPrint);
        }
    }
}
