/*
 * Wraps a Dictionary so every operation runs under one private lock, which lets several threads
 * read and write it. The V : new() constraint exists so GetOrCreate can build a value for a
 * missing key. Keys are only handed out as a copied array, so callers never iterate the live
 * collection.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Threadsafe{

    public class ConcurrentDictionary<K, V> where V : new()
    {

        private Dictionary<K, V> dict;
        private readonly object syncLock = new object();


        public ConcurrentDictionary()
        {
            dict = new Dictionary<K, V>();
        }

        /// <summary>
        /// The getter throws KeyNotFoundException for a missing key; the setter adds a new entry or
        /// overwrites an existing one.
        /// </summary>
        public V this[K key]
        {
            get
            {
                lock (syncLock)
                {
                    return dict[key];
                }
            }
            set
            {
                lock (syncLock)
                {
                    dict[key] = value;
                }
            }
        }

        public int Count
        {
            get
            {
                lock (syncLock)
                {
                    return dict.Count;
                }
            }
        }

		//not exposing a collection.

        public bool ContainsKey(K item)
        {
            lock (syncLock)
            {
                return dict.ContainsKey(item);
            }
        }

        /// <summary>
        /// Unlike the indexer setter, this throws ArgumentException when the key already exists.
        /// </summary>
        public void Add(K key, V val)
        {
            lock (syncLock)
            {
                dict.Add(key, val);
            }
        }

        public void Remove(K key)
        {
            lock (syncLock)
            {
                dict.Remove(key);
            }
        }

        public void Clear()
        {
            lock (syncLock)
            {
                dict.Clear();
            }
        }

        /// <summary>
        /// The check and the insert happen under one lock, so two threads asking for the same
        /// missing key get the same new instance.
        /// </summary>
        public V GetOrCreate(K key)
        {
            lock (syncLock)
            {
                if(!dict.ContainsKey(key))
                {
                    dict[key] = new V();
                }

                return dict[key];
            }
        }

        /// <summary>
        /// The copy is taken under the lock, so later changes to the dictionary do not show up in
        /// the returned array.
        /// </summary>
        public K[] GetKeysArray()
        {
            lock (syncLock)
            {
                K[] result = new K[dict.Keys.Count];
                dict.Keys.CopyTo(result, 0);
                return result;
            }
        }
    }
}
