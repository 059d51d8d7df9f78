using UnityEngine;

namespace ButtonsHighlightSystem {
    public static class Utils {

        // the overlap of a button with a searched area
        [System.Serializable]
        public struct IntersectingArea {
            public Vector2 min;
            public Vector2 max;

            public IntersectingArea(Vector2 min, Vector2 max) {
                this.min = min;
                this.max = max;
            }

            public Vector2 Center {
                get { return (min + max) * 0.5f; }
            }
        }
    }
}
