using System.Collections.Generic;
using UnityEngine;

namespace Belmera.Game.NavGraph
{
    /// <summary>
    /// Moves along a route of points at Speed units per scaled second; a speed bonus multiplies
    /// Speed and records its factor in SpeedBonus.
    /// </summary>
    public class NavGraphAgent : MonoBehaviour
    {
        [SerializeField] private float _speed = 4f;
        private Queue<NavGraphPoint> _route = new Queue<NavGraphPoint>();

        public float Speed
        {
            get { return _speed; }
            set { _speed = value; }
        }

        public float SpeedBonus { get; set; } = 1f;

        public bool Arrived => _route.Count == 0;

        public void Go(IEnumerable<NavGraphPoint> route)
        {
            _route = new Queue<NavGraphPoint>(route);
        }

        private void Update()
        {
            if (Arrived)
            {
                return;
            }

            var target = _route.Peek().transform.position;
            transform.position = Vector3.MoveTowards(transform.position, target, Speed * Time.deltaTime);
            if (transform.position == target)
            {
                _route.Dequeue();
            }
        }
    }
}
