/*
 * Advances a production cycle each frame while the LevelObject on the same object has
 * _productionState as its state name, dispatching ObjectProducerEvents with itself as target.
 * Listeners read Progress from the component. In any other state, Progress is left where it was,
 * so an interrupted cycle resumes instead of restarting.
 */
using Belmera.Common.Events;
using Belmera.Game.NavGraph;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Producer.ObjectProducer
{
    /// <summary>
    /// Runs production cycles of _productionTime seconds while its level object is in the
    /// production state, raising ProductionStarted, ProductionStateChanged on each step and
    /// ProductionCompeted at the end of a cycle.
    /// </summary>
    public class ObjectProducerComponent : MonoBehaviour
    {
        [SerializeField] private NavGraphPoint _outPosition;
        [SerializeField] private NavGraphPoint _basePosition;
        [SerializeField] private GameObject _productionPoint;
        [SerializeField] private string _productionState;
        [SerializeField] private float _productionTime = 1f;

        public NavGraphPoint OutPosition => _outPosition;
        public NavGraphPoint BasePosition => _basePosition;
        public float Progress { get; private set; }

        public GameObject GetProductionPoint()
        {
            return _productionPoint;
        }

        private void Update()
        {
            if (GetComponent<LevelObject>().CurrentStateName != _productionState)
            {
                return;
            }

            // Progress 0 marks a new cycle, so ProductionStarted goes out on the first producing
            // frame and again after each completion.
            if (Progress == 0f)
            {
                Dispatch(ObjectProducerEventType.ProductionStarted);
            }

            // Example: with _productionTime 2 and 0.5 s frames, each frame adds 0.25; the cap
            // keeps Progress at most 1, and a _productionTime of 0 yields infinity clamped to 1,
            // which completes a cycle every frame.
            Progress = Mathf.Min(1f, Progress + Time.deltaTime / _productionTime);
            Dispatch(ObjectProducerEventType.ProductionStateChanged);
            if (Progress >= 1f)
            {
                // Reset before ProductionCompeted is dispatched, so its listeners already see
                // Progress 0.
                Progress = 0f;
                Dispatch(ObjectProducerEventType.ProductionCompeted);
            }
        }

        private void Dispatch(ObjectProducerEventType type)
        {
            EventManager.Instance.DispatchEvent(new ObjectProducerEvent(type, this));
        }
    }
}
