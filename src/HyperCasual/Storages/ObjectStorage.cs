using System.IO;
using UnityEngine;

namespace HyperCasual.Storages
{
    /// <summary>
    /// Keeps each object as a JsonUtility file "key.json" under Application.persistentDataPath.
    /// </summary>
    public class ObjectStorage
    {
        public static ObjectStorage Default { get; } = new ObjectStorage();

        static string PathOf(string key)
        {
            return Path.Combine(Application.persistentDataPath, key + ".json");
        }

        public void Save(string key, object obj)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(PathOf(key), JsonUtility.ToJson(obj));
        }

        /// <summary>
        /// Fills obj from the saved file; without a file obj is left as it is.
        /// </summary>
        public void Overwrite(string key, object obj)
        {
            if (File.Exists(PathOf(key)))
            {
                JsonUtility.FromJsonOverwrite(File.ReadAllText(PathOf(key)), obj);
            }
        }

        public void Remove(string key)
        {
            File.Delete(PathOf(key));
        }
    }
}
