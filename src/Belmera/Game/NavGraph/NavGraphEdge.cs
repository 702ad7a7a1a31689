namespace Belmera.Game.NavGraph
{
    public class NavGraphEdge
    {
    }
}
