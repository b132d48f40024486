/*
 * A named string-to-string map persisted through ObjectStorage, with PlayerPrefs-like typed
 * getters and setters. Instances come from the static Repo, which lazily builds one
 * KeyValueStoreRepository over ObjectStorage.Default that caches one store per name. Values live
 * in keyValues; for Unity serialization they are copied into the parallel keys and values lists in
 * OnBeforeSerialize and rebuilt from them in OnAfterDeserialize. Set and Remove mark the store
 * dirty and, while AutoSave is on, save at once; Save writes only when dirty, and Load replaces
 * contents through storage.Overwrite.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace HyperCasual.Storages
{
    [Serializable]
    public class KeyValueStore : ISerializationCallbackReceiver
    {

        #region Static

        /// <summary>
        /// Static and shared by every store; created the first time Repo is read.
        /// </summary>
        static KeyValueStoreRepository repository;
        public static KeyValueStore Get(string key = "DefaultKVS")
        {
            return Repo.Get(key);
        }

        public static IKeyValueStoreRepository Repo
        {
            get
            {
                if (repository == null)
                {
                    repository = new KeyValueStoreRepository(ObjectStorage.Default);
                }
                return repository;
            }
        }

        #endregion

        [SerializeField]
        private List<string> keys;
        [SerializeField]
        private List<string> values;
        bool isDirty;
        string key;
        ObjectStorage storage;
        Dictionary<string, string> keyValues = new Dictionary<string, string>();

        KeyValueStore()
        {
            // use Get() to create
        }

        protected internal KeyValueStore(string key, ObjectStorage storage)
        {
            // use Repo.Get();
            this.key = key;
            this.storage = storage;
            // Stores built through this constructor start with immediate saving on.
            AutoSave = true;
        }



        public bool AutoSave { get; set; }

        public void OnAfterDeserialize()
        {
            keyValues.Clear();
            // Relies on keys and values having the same length; a key appearing twice makes
            // Dictionary.Add throw.
            for (int i = 0; i < keys.Count; i++)
            {
                keyValues.Add(keys[i], values[i]);
            }
        }
        public void OnBeforeSerialize()
        {
            keys = new List<string>();
            values = new List<string>();
            foreach (KeyValuePair<string, string> pair in keyValues)
            {
                keys.Add(pair.Key);
                values.Add(pair.Value);
            }
        }

        #region PlayerPrefsNS-like APIs


        public void Set<T>(string key, T value)
        {
            // Primitives and strings are kept as their ToString text, anything else as JsonUtility
            // JSON. For example, Set("level", 3) stores "3" and Set("sound", true) stores "True",
            // which GetBool parses back.
            if (typeof(T).IsPrimitive || typeof(T) == typeof(string))
            {
                keyValues[key] = value.ToString();
            }
            else
            {
                keyValues[key] = JsonUtility.ToJson(value);
            }
            // Marked dirty even when the new value equals the old one, so the next Save still
            // writes.
            isDirty = true;

            if (AutoSave) Save();
        }










        /// <summary>
        /// Both a missing key and text that is not an integer give defaultValue, so a stored "3.5"
        /// or "abc" returns the default.
        /// </summary>
        public int GetInt(string key, int defaultValue = 0)
        {
            string v = null;
            if (!keyValues.TryGetValue(key, out v))
            {
                return defaultValue;
            }
            int i = 0;
            if (int.TryParse(v, out i))
            {
                return i;
            }
            return defaultValue;
        }

        /// <summary>
        /// Returns the raw stored text, so a value set from a non-primitive object comes back as
        /// its JSON.
        /// </summary>
        public string GetString(string key, string defaultValue = null)
        {
            string v = null;
            if (keyValues.TryGetValue(key, out v))
            {
                return v;
            }
            return defaultValue;
        }

        public float GetFloat(string key, float defaultValue = 0f)
        {
            string v = null;
            if (!keyValues.TryGetValue(key, out v))
            {
                return defaultValue;
            }
            float i = 0f;
            if (float.TryParse(v, out i))
            {
                return i;
            }
            return defaultValue;
        }

        public bool GetBool(string key, bool defaultValue = false)
        {
            string v = null;
            if (!keyValues.TryGetValue(key, out v))
            {
                return defaultValue;
            }
            bool i = false;
            if (bool.TryParse(v, out i))
            {
                return i;
            }
            return defaultValue;
        }

        /// <summary>
        /// A missing key returns default(T) without logging. Among primitives only int, long,
        /// float, double and bool are parsed; other primitives, parse failures and JSON failures
        /// log an error and return default(T). Types that are neither primitive nor string are read
        /// with JsonUtility.FromJson.
        /// </summary>
        public T Get<T>(string key)
        {
            if (keyValues.ContainsKey(key))
            {
                var type = typeof(T);
                if (type.IsPrimitive)
                {
                    try
                    {
                        if (type == typeof(int))
                        {
                            return (T)(object)int.Parse(keyValues[key]);
                        }
                        else if (type == typeof(long))
                        {
                            return (T)(object)long.Parse(keyValues[key]);
                        }
                        else if (type == typeof(float))
                        {
                            return (T)(object)float.Parse(keyValues[key]);
                        }
                        else if (type == typeof(double))
                        {
                            return (T)(object)double.Parse(keyValues[key]);
                        }
                        else if (type == typeof(bool))
                        {
                            return (T)(object)bool.Parse(keyValues[key]);
                        }
                        Debug.LogError("Unsupported primitive type:" + type);
                        return default(T);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                        return default(T);
                    }
                }
                else if (type == typeof(string))
                {
                    return (T)(object)keyValues[key];
                }
                else
                {
                    try
                    {
                        return JsonUtility.FromJson<T>(keyValues[key]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                        return default(T);
                    }
                }
            }
            return default(T);
        }

        // ignore AutoSave once. saving at last
        public void SetMultiKeysScope(Action scope)
        {
            // With AutoSave off inside the scope, each Set or Remove only marks the store dirty,
            // and the single Save afterwards writes them together before AutoSave is turned back
            // on. If scope throws, the Save and the restore are skipped and AutoSave stays off.
            if (AutoSave)
            {
                AutoSave = false;
                scope();
                Save();
                AutoSave = true;
            }
            else
            {
                // Save is still called here, so the scope ends with a write whenever anything
                // became dirty.
                scope();
                Save();
            }
        }


        #endregion

        public IEnumerator<string> Keys
        {
            get
            {
                // Enumerates the live dictionary keys, so changing the store while enumerating
                // invalidates the enumerator.
                return (IEnumerator<string>)keyValues.Keys.GetEnumerator();
            }
        }

        public bool HasKey(string key)
        {
            return keyValues.ContainsKey(key);
        }

        /// <summary>
        /// An absent key returns false and leaves the dirty flag and storage untouched.
        /// </summary>
        public bool Remove(string key)
        {
            if (keyValues.ContainsKey(key))
            {
                keyValues.Remove(key);
                isDirty = true;

                if (AutoSave) Save();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Writes only when something changed since the last Save, Load or RemoveAll.
        /// </summary>
        public void Save()
        {
            if (isDirty)
            {
                storage.Save(key, this);
                isDirty = false;
            }
        }

        public void Load()
        {
            // Unsaved changes are only logged, not kept: Overwrite runs anyway and the dirty flag
            // is cleared.
            if (isDirty)
            {
                Debug.LogFormat("KVS:{0} is marked dirty", key);
            }
            storage.Overwrite(key, this);
            isDirty = false;
        }
        /// <summary>
        /// Clears memory and removes the stored entry directly instead of saving an empty map, so
        /// nothing is left dirty.
        /// </summary>
        public void RemoveAll()
        {
            Debug.Log("Remove all keys of KVS:" + key);
            keyValues.Clear();
            storage.Remove(key);
            isDirty = false;
        }



    } // class KeyValueStore
}
