/*
 * A LevelCondition asset from the Level/Dialog menu, adding no members.
 */
using Belmera.Game.Level;
using UnityEngine;

namespace Level.Dialogs
{
    [CreateAssetMenu(menuName = "Level/Dialog")]
    public class Dialog : LevelCondition
    {
    }
}
