using UnityEngine;

namespace UnityExtensions {
    public class UnitySingleton<T> : MonoBehaviour where T : MonoBehaviour {

        private static T instance = null;

        // found on first use, so a derived class may keep its own Awake
        public static T Instance {
            get {
                if (instance == null) {
                    instance = FindObjectOfType<T>();
                }
                return instance;
            }
        }

        protected virtual void OnDestroy() {
            if (ReferenceEquals(instance, this)) {
                instance = null;
            }
        }
    }
}
