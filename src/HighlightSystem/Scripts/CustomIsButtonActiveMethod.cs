namespace ButtonsHighlightSystem {
    public delegate bool CustomIsButtonActiveMethod(params object[] p);
}
