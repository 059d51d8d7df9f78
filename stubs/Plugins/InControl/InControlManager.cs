// Stand-in for InControl's InControlManager: the scene object that runs InControl. Devices here need no per-frame
// update (their edges are read by frame number), so it only answers Instance while it lives.
using UnityEngine;

namespace InControl
{
    public class InControlManager : MonoBehaviour
    {
        static InControlManager instance;

        public static InControlManager Instance { get { return instance; } }

        void Awake()
        {
            if (instance == null) instance = this;
        }

        void OnDestroy()
        {
            if (ReferenceEquals(instance, this)) instance = null;
        }
    }
}
