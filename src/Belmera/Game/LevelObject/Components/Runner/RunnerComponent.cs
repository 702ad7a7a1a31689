using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Runner
{
    public class RunnerComponent : MonoBehaviour
    {
    }
}
