namespace ButtonsHighlightSystem {
    public enum WindowType {
        NONE,
        MAIN,
        POPUP
    }
}
