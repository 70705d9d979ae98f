/*
 * Holds string key/value pairs in a form Unity can serialize, using a list of pairs, and keeps a
 * separate dictionary field for runtime lookups; it implements Unity's serialization callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalbeVik.DTO
{
    [Serializable]
    internal class DataPrefs : ISerializationCallbackReceiver
    {
        /// <summary>
        /// The list is the persisted form, since Unity's serializer does not store Dictionary
        /// fields.
        /// </summary>
        [SerializeField] private List<StringPair> pairs;
        /// <summary>
        /// Not marked for serialization, so Unity does not persist it.
        /// </summary>
        private Dictionary<string, string> runtimePrefsCollection;

        public void Set(string key, string value) { }

        public string Get(string key) { return default; }

        public bool ContainsKey(string key) { return default; }

        public void OnBeforeSerialize() { }

        public void OnAfterDeserialize() { }

        [Serializable]
        public class StringPair
        {
            public string key;
            public string value;
        }
    }
}
