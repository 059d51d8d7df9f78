namespace ButtonsHighlightSystem {
    public enum ButtonsDetectionMethod {
        DEFAULT, // the manager's buttonsDetecionMethod
        MIXED,
        INTERSECTING_BOUNDS, // distance to the centre of the part of a button inside the searched area
        CENTER_OF_BOUNDS // distance centre to centre
    }
}
