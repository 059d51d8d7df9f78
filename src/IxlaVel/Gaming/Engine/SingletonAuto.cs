using UnityEngine;

namespace IxlaVel.Gaming.Engine
{
    // Like Singleton<T>, but creates its own GameObject with the component on first access and keeps it across scenes.
    public class SingletonAuto<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T me;

        public static T Me
        {
            get
            {
                if (me == null)
                {
                    me = FindObjectOfType<T>();
                    if (me == null)
                    {
                        GameObject go = new GameObject(typeof(T).Name);
                        me = go.AddComponent<T>();
                        DontDestroyOnLoad(go);
                    }
                }
                return me;
            }
        }
    }
}
