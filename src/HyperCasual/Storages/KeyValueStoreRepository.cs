/*
 * Caches one KeyValueStore per name, all sharing the ObjectStorage given here. The first request
 * for a name builds the store, loads it from storage and caches it; later requests return that
 * same instance, so changes made through one reference are seen through all.
 */
using UnityEngine;
using System.Collections.Generic;

namespace HyperCasual.Storages
{
    public class KeyValueStoreRepository : IKeyValueStoreRepository
    {
        ObjectStorage objectStorage;
        Dictionary<string, KeyValueStore> keyValueStores;

        public KeyValueStoreRepository(ObjectStorage objectStorage)
        {
            this.objectStorage = objectStorage;
        }

        public KeyValueStore Get(string key)
        {
            // The dictionary is created lazily on the first Get.
            if (keyValueStores == null) keyValueStores = new Dictionary<string, KeyValueStore>();

            if (keyValueStores.ContainsKey(key))
            {
                return keyValueStores[key];
            }
            else
            {
                var kvs = new KeyValueStore(key, objectStorage);

                // try load from disk
                kvs.Load();

                keyValueStores[key] = kvs;

                return kvs;
            }
        }




    } // class KeyValueStoreRepository
} // namespace HyperCasual.Storages
