using UnityEngine;

namespace Belmera.Game.Resources
{
    /// <summary>
    /// Workers as a resource: a task's cost in workers of this kind.
    /// </summary>
    [CreateAssetMenu(menuName = "Resources/WorkerResource")]
    public class WorkerResource : Resource
    {
    }
}
