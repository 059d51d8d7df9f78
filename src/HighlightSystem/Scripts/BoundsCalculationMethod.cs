using UnityEngine;

namespace ButtonsHighlightSystem {
    public delegate Bounds BoundsCalculationMethod(params object[] p);
}
