namespace ButtonsHighlightSystem {
    public enum MenuDirection {
        UP,
        DOWN,
        LEFT,
        RIGHT
    }
}
