namespace ButtonsHighlightSystem {
    public enum WindowType {
        MAIN,
        POPUP
    }
}
