// Stand-in for Unity's LayerMask (headless player): stores what is set; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly object gate = new object();
        static readonly Dictionary<string, int> byName = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };
        static int nextUserLayer = 8;

        // Built-in names answer Unity's numbers; any other name gets the next free user layer (8..31), remembered.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            lock (gate)
            {
                int n;
                if (byName.TryGetValue(layerName, out n)) return n;
                if (nextUserLayer > 31) return -1;
                n = nextUserLayer++;
                byName[layerName] = n;
                return n;
            }
        }
    }
}
