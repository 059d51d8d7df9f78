// Stand-in for Photon's client library (ExitGames.Client.Photon.Hashtable): the key-value table carried by
// Photon events; reading a missing key gives null, as in Photon.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get
            {
                object value;
                return TryGetValue(key, out value) ? value : null;
            }
            set { base[key] = value; }
        }
    }
}
