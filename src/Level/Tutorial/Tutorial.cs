/*
 * A LevelCondition asset from the Level/Tutorial menu, adding no members.
 */
using Belmera.Game.Level;
using UnityEngine;

namespace Level.Tutorial
{
    [CreateAssetMenu(menuName = "Level/Tutorial")]
    public class Tutorial : LevelCondition
    {
    }
}
