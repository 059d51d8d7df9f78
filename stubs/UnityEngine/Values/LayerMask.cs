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
        static readonly Dictionary<int, string> byNumber = new Dictionary<int, string>
        {
            { 0, "Default" }, { 1, "TransparentFX" }, { 2, "Ignore Raycast" }, { 4, "Water" }, { 5, "UI" }
        };
        static int nextUserLayer = 8;

        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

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
                byNumber[n] = layerName;
                return n;
            }
        }

        public static string LayerToName(int layer)
        {
            lock (gate)
            {
                string s;
                return byNumber.TryGetValue(layer, out s) ? s : "";
            }
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            if (layerNames == null) return 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
