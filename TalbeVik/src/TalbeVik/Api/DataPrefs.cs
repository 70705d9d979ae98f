using System;
using System.Globalization;
using System.Threading.Tasks;
using JetBrains.Annotations;
using UnityEngine;

namespace TalbeVik.Api
{
    /// <summary>
    /// Thin layer over PlayerPrefs: keys and storage are those of PlayerPrefs.
    /// </summary>
    public static class DataPrefs
    {
        /// <inheritdoc cref="PlayerPrefs.SetString"/>
        public static void Set(string key, string value)
        {
            // A type that round-trips through a string without metadata is stored as is; otherwise
            // the value goes through SerializeValue first.
            if (IsPrimitiveType(typeof(string)))
            {
                PlayerPrefs.SetString(key, value);
                return;
            }

            PlayerPrefs.SetString(key, SerializeValue(value));
        }

        /// <inheritdoc cref="PlayerPrefs.GetString(string)"/>
        public static string Get(string key)
        {
            // Mirrors the branch in Set so both directions agree on whether a string is stored
            // raw.
            if (IsPrimitiveType(typeof(string)))
            {
                return PlayerPrefs.GetString(key);
            }

            return DeserializeValue<string>(PlayerPrefs.GetString(key));
        }
        
        public static void Set<T>(string key, T value)
        {
            PlayerPrefs.SetString(key, SerializeValue(value));
        }

        public static T Get<T>(string key)
        {
            return Contains(key) ? DeserializeValue<T>(PlayerPrefs.GetString(key)) : default;
        }

        /// <inheritdoc cref="PlayerPrefs.HasKey"/>
        public static bool Contains(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        /// <summary>
        /// Retrieves the value associated with the specified key from PlayerPrefs (wrapper for PlayerPrefs). If the key exists, returns its value;
        /// otherwise, computes the value using the provided function, stores it in PlayerPrefs, and returns the result.
        /// </summary>
        /// <typeparam name="T">The type of the value associated with the key</typeparam>
        /// <param name="key">The key to search for in PlayerPrefs</param>
        /// <param name="value">A function that computes the value if the key is not found</param>
        public static T Fetch<T>(string key, Func<T> value)
        {
            // A missing key is told by Contains, so the factory runs for a value type T too.
            var data = Get<T>(key);
            if (Contains(key))
            {
                return data;
            }

            // The computed value is stored before it is returned, so a later call finds the key
            // and skips the factory.
            Set(key, data = value());
            return data;
        }

        /// <summary>
        /// Retrieves the value associated with the specified key from PlayerPrefs (wrapper for PlayerPrefs). If the key exists, returns its value;
        /// otherwise, awaits the provided task, stores its result in PlayerPrefs, and returns the result.
        /// </summary>
        /// <typeparam name="T">The type of the value associated with the key</typeparam>
        /// <param name="key">The key to search for in PlayerPrefs</param>
        /// <param name="value">A task that produces the value if the key is not found</param>
        public static async Task<T> Fetch<T>(string key, Task<T> value)
        {
            // The task is passed in already created, so its work may run even when the key exists;
            // it is awaited only on a miss.
            var data = Get<T>(key);
            if (Contains(key))
            {
                return data;
            }

            // Same store-then-return order as the synchronous overload.
            Set(key, data = await value);
            return data;
        }

        private static string SerializeValue<T>(T value)
        {
            return IsPrimitiveType(typeof(T))
                ? Convert.ToString(value, CultureInfo.InvariantCulture)
                : JsonUtility.ToJson(value);
        }

        private static T DeserializeValue<T>(string value)
        {
            if (!IsPrimitiveType(typeof(T)))
            {
                return JsonUtility.FromJson<T>(value);
            }

            return typeof(T).IsEnum
                ? (T)Enum.Parse(typeof(T), value)
                : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Determines whether the specified type can be converted from and to a string without additional metadata.
        /// </summary>
        private static bool IsPrimitiveType(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal);
        }
    }
}
