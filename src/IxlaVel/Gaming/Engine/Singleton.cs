using UnityEngine;

namespace IxlaVel.Gaming.Engine
{
    // The one instance of T in the scene; the subclass assigns Me in its Awake.
    // Read from worker threads as well, hence the volatile slot.
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static volatile T me;

        public static T Me
        {
            get { return me; }
            set { me = value; }
        }
    }
}
