using Belmera.Game.NavGraph;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Producer.ObjectProducer
{
    public class ObjectProducerComponent : MonoBehaviour
    {
        [SerializeField] private NavGraphPoint _outPosition;
        [SerializeField] private NavGraphPoint _basePosition;

        public NavGraphPoint OutPosition => _outPosition;
        public NavGraphPoint BasePosition => _basePosition;
        public float Progress { get; private set; }

        public GameObject GetProducrionPoint()
        {
            return null;
        }
    }
}
