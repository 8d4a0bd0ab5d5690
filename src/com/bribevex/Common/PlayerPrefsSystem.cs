/*
 * Wraps Unity's PlayerPrefs with typed getters and setters for int, float and string values and
 * for arrays of them. Every typed call funnels into SetValue or GetValue, which pick the
 * PlayerPrefs call from the runtime type of the value or default. Arrays are spread over one key
 * per element, and setters flush to disk by default unless told not to.
 */
using UnityEngine;


namespace com.bribevex.Common
{
    public class PlayerPrefsSystem : Singleton<PlayerPrefsSystem>
    {
        /// <summary>
        /// Deletes every stored preference, including all layers GameRecord keeps here.
        /// </summary>
        public void Clear()
        {
            PlayerPrefs.DeleteAll();
        }

        public void Save()
        {
            PlayerPrefs.Save();
        }

        public void DeletePref(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }

        public bool HasPref(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public void SetInt(string key, int value, bool isSaveImmediately = true)
        {
            SetValue<int>(key, value, isSaveImmediately);
        }

        public int GetInt(string key, int defaultValue = -1)
        {
            return GetValue<int>(key, defaultValue);
        }

        public void SetFloat(string key, float value, bool isSaveImmediately = true)
        {
            SetValue<float>(key, value, isSaveImmediately);
        }

        public float GetFloat(string key, float defaultValue = 0.0f)
        {
            return GetValue<float>(key, defaultValue);
        }

        public void SetString(string key, string value, bool isSaveImmediately = true)
        {
            SetValue<string>(key, value, isSaveImmediately);
        }

        public string GetString(string key, string defaultValue = "")
        {
            return GetValue<string>(key, defaultValue);
        }

        public void SetValueList(string key, int[] value, bool isSaveImmediately = true)
        {
            SetValueArray<int>(key, value, isSaveImmediately);
        }

        public int[] GetValueList(string key, int count, int defaultValue = -1)
        {
            return GetValueArray<int>(key, count, defaultValue);
        }

        public void SetValueList(string key, float[] value, bool isSaveImmediately = true)
        {
            SetValueArray<float>(key, value, isSaveImmediately);
        }

        public float[] GetValueList(string key, int count, float defaultValue = 0.0f)
        {
            return GetValueArray<float>(key, count, defaultValue);
        }

        public void SetValueList(string key, string[] value, bool isSaveImmediately = true)
        {
            SetValueArray<string>(key, value, isSaveImmediately);
        }

        public string[] GetValueList(string key, int count, string defaultValue = "")
        {
            return GetValueArray<string>(key, count, defaultValue);
        }

        void SetValue<T>(string key, T value, bool isSaveImmediately = true)
        {
            // The branch is picked from the runtime type of value; any type other than int, float
            // or string writes nothing, yet the save still runs when requested.
            System.Type type = value.GetType();

            if (typeof(int) == type)
            {
                PlayerPrefs.SetInt(key, (int)(object)value);
            }
            else if (typeof(float) == type)
            {
                PlayerPrefs.SetFloat(key, (float)(object)value);
            }
            else if (typeof(string) == type)
            {
                PlayerPrefs.SetString(key, (string)(object)value);
            }

            if (isSaveImmediately)
            {
                Save();
            }
        }

        /// <summary>
        /// For int, float and string, PlayerPrefs returns defaultValue when the key is missing; for
        /// any other type defaultValue comes back unchanged.
        /// </summary>
        T GetValue<T>(string key, T defaultValue)
        {
            object tempObj = defaultValue;
            System.Type type = defaultValue.GetType();
            if (typeof(int) == type)
            {
                tempObj = PlayerPrefs.GetInt(key, (int)(object)defaultValue);
            }
            else if (typeof(float) == type)
            {
                tempObj = PlayerPrefs.GetFloat(key, (float)(object)defaultValue);
            }
            else if (typeof(string) == type)
            {
                tempObj = PlayerPrefs.GetString(key, (string)(object)defaultValue);
            }

            return (T)tempObj;
        }

        /// <summary>
        /// Each element goes to key plus its index, e.g. key "Slot" with three values writes
        /// "Slot0", "Slot1" and "Slot2"; the length is not stored, and a shorter later write leaves
        /// older higher-index keys in place.
        /// </summary>
        void SetValueArray<T>(string key, T[] value, bool isSaveImmediately = true)
        {
            if (value == null)
            {
                return;
            }

            for (int i = 0; i < value.Length; ++i)
            {
                // Per-element saves are turned off so the whole array flushes once at the end.
                SetValue<T>(key + i.ToString(), value[i], false);
            }

            if (isSaveImmediately)
            {
                Save();
            }
        }

        /// <summary>
        /// The caller must supply the element count because none is stored; a count of zero or less
        /// gives null rather than an empty array, and missing elements come back as defaultValue.
        /// </summary>
        T[] GetValueArray<T>(string key, int count, T defaultValue)
        {
            if (count <= 0)
            {
                return null;
            }

            T[] valueArray = new T[count];
            for (int i = 0; i < count; ++i)
            {
                valueArray[i] = GetValue<T>(key + i.ToString(), defaultValue);
            }

            return valueArray;
        }
    }
}
