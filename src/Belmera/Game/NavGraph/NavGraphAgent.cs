using UnityEngine;

namespace Belmera.Game.NavGraph
{
    public class NavGraphAgent : MonoBehaviour
    {
        [SerializeField] private float _speed = 4f;

        public float Speed
        {
            get { return _speed; }
            set { _speed = value; }
        }

        public float SpeedBonus { get; set; } = 1f;
    }
}
