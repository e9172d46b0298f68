/*
 * Keeps one process-wide dictionary from a path key to a loaded PdfDocument, shared by every
 * caller because the class and its map are static. Get returns null for an unknown key, otherwise
 * the stored document. Nothing here disposes documents, so Remove and Clear only drop references.
 */
using Patagames.Pdf.Net;
using System.Collections.Generic;
using System.IO;

namespace CyneLor.Model
{
    public static class Cache
    {
        private static Dictionary<string, PdfDocument> cache { get; set; }

        static Cache()
        {
            cache = new Dictionary<string, PdfDocument>();
        }

        public static PdfDocument Get(string key)
        {
            if (!cache.ContainsKey(key))
            {
                return null;
            }

            try
            {
                if (File.Exists(key))
                {
                    return cache[key];
                }
            }
            catch
            {
            }
            return cache[key];
        }

        /// <summary>
        /// Keeps the first document stored for a path; a later Add with the same path leaves it in
        /// place and still returns true.
        /// </summary>
        public static bool Add(string path, PdfDocument doc)
        {
            if (!cache.ContainsKey(path))
            {
                cache.Add(path, doc);
                return true;
            }
            return true;
        }
        public static bool ContainsKey(string key)
        {
            return cache.ContainsKey(key);
        }

        public static bool Remove(string key)
        {
            return cache.Remove(key);
        }

        public static void Clear()
        {
            cache.Clear();
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so changes made through it alter the cache.
        /// </summary>
        public static Dictionary<string, PdfDocument> GetAll()
        {
            return cache;
        }
    }
}
