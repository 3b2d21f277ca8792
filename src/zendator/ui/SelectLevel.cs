namespace zendator {
    /// <summary>
    /// The level chosen for the level popup.
    /// </summary>
    public static class SelectLevel {
        public static Adventure adv;
        public static string SelectedLevel;
        public static LevelScene levelScene;
    }
}
