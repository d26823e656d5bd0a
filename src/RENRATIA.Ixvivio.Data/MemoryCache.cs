/*
 * Stores folder nodes in a dictionary by id without expiry. GetEntry throws for an absent key, so
 * callers check IsCached first.
 */
using RENRATIA.Ixvivio.Client.Models;
using System.Collections.Generic;


namespace RENRATIA.Ixvivio.Data
{
    public class MemoryCache
    {
        private readonly IDictionary<string, FolderNode> _cache = new Dictionary<string, FolderNode>();

        public MemoryCache()
        {
        }

        public bool IsCached(string key) => _cache.ContainsKey(key);

        public FolderNode GetEntry(string key) => _cache[key];

        public void Store(string key, FolderNode model) => _cache[key] = model;
    }
}
