/*
 * How PlayMusic changes tracks: by a fade out and in, or by a cut at once.
 */
namespace Belmera.Common.Audio
{
    public enum MusicSwitchType
    {
        Crossfades,
        Immediately
    }
}
