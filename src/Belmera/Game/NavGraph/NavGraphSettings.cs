using UnityEngine;

namespace Belmera.Game.NavGraph
{
    [CreateAssetMenu(menuName = "NavGraph/Settings")]
    public class NavGraphSettings : ScriptableObject
    {
        /// <summary>
        /// The steps in degrees between the directions agents may face, at most eight.
        /// </summary>
        [SerializeField] private float[] _possibleDirections = new float[0];

        public float[] PossibleDirections => _possibleDirections;
    }
}
