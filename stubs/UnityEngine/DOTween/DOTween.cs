// Stand-in for the tween library: its global controls (this stand-in runs no tweens).
namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>Completes every running tween and returns how many; this stand-in runs none.</summary>
        public static int CompleteAll(bool withCallbacks = false)
        {
            return 0;
        }
    }
}
