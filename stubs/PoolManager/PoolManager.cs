// Working replacement for the PoolManager pooling library: the registry of pools by name.
using System.Collections.Generic;

namespace PathologicalGames
{
    public static class PoolManager
    {
        /// <summary>Every live SpawnPool by its poolName; the pools add and remove themselves.</summary>
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }
}
