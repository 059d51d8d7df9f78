namespace ZENVINIA
{
    /// <summary>
    /// Texts for sharing the last result.
    /// </summary>
    public static class ShareMessages
    {
        public static string shareTitle
        {
            get { return "Cell Connect"; }
        }

        public static string shareScoreMessage
        {
            get { return "I scored " + PlayerProfile.lastResultText + " in Cell Connect. Can you beat me?"; }
        }
    }
}
