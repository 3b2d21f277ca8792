namespace zendator {
    public static class CountStars {
        /// <summary>
        /// Set when the level popup should open by itself on the next menu; AutoLoadPopup clears it.
        /// </summary>
        public static bool autoLoadPopup;
    }
}
