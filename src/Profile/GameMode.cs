namespace Profile
{
    /// <summary>
    /// The values of ValderaPlayerProfile.GameMode.
    /// </summary>
    public static class GameMode
    {
        public const int Easy = 0;
        public const int Normal = 1;
        public const int Hard = 2;
    }
}
