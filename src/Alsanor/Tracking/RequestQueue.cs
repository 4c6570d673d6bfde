/*
 * Keeps a list of request URLs in memory and saves it to a file named requestQueue inside the
 * directory given to Init. Init must run first, since every other method uses the data it loads.
 * Peak returns the oldest URL and Dequeue removes a URL by value. Changes stay in memory until
 * Write or Clear saves them. One lock guards every access.
 */
using System.IO;
using System.Collections.Generic;
using Alsanor.Tracking.Tools;

namespace Alsanor.Tracking
{
    public class RequestQueue : IRequestQueue
    {
        public const string PERSISTENT_DATA_FILENAME = "requestQueue";
        public const int MAX_NUM_CALLS = 500;

        private PersistentData<List<string>> _persistentData;
        private readonly object _lock = new object();

        public RequestQueue()
        {
        }

        public void Init(string path)
        {
            path = Path.Combine(path, PERSISTENT_DATA_FILENAME);
            lock (_lock)
            {
                _persistentData = new PersistentData<List<string>>(path);
                _persistentData.Load();
            }
        }

        public void Enqueue(string url)
        {
            lock (_lock)
            {
                // At 500 entries the new URL is dropped, not an old one, so the oldest requests
                // are kept.
                if (_persistentData.data.Count >= MAX_NUM_CALLS)
                {
                    Log.Warning("REQUEST QUEUE : REACHED MAX NUM ENTRIES (" + MAX_NUM_CALLS + "). DISCARDING NEW ENTRY.");
                    return;
                }

                _persistentData.data.Add(url);
            }
        }

        public bool Dequeue(string url)
        {
            // List.Remove deletes only the first equal string and returns false when none matches,
            // so duplicates remain.
            lock (_lock)
                return _persistentData.data.Remove(url);
        }

        public string Peak()
        {
            // Returns null rather than throwing when the queue is empty.
            lock (_lock)
                return _persistentData.data.Count > 0 ? _persistentData.data[0] : null;
        }

        public void Write()
        {
            lock (_lock)
                _persistentData.Write();
        }

        public void Clear()
        {
            lock (_lock)
            {
                _persistentData.data.Clear();
                // Clear saves at once, unlike Enqueue and Dequeue.
                _persistentData.Write();
            }
        }

        public int Count()
        {
            lock (_lock)
                return _persistentData.data.Count;
        }
    };
}
