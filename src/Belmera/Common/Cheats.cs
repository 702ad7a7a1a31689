namespace Belmera.Common
{
    /// <summary>
    /// Turns on the debug tools; the level turns it on in the editor.
    /// </summary>
    public static class Cheats
    {
        public static bool Enabled { get; set; }
    }
}
