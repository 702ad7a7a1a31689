/*
 * Controls the cursor for the whole application. Init subscribes to cursor button events, calls
 * ValderaPlayerProfile.Initialize and applies the normal cursor. Every change goes through
 * SetCursor, which reads the active ValderaPlayerProfile each time, so a new SystemCursor setting
 * applies at the next UpdateSystemCursor call or hover.
 */
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using Profile;
using UnityEngine;

namespace GameCursor
{
    /// <summary>
    /// Shows the system cursor or the game's cursor, as the active profile asks, and the hover
    /// cursor while the pointer is over a CursorButton.
    /// </summary>
    public class CursorManager : ApplicationSingleton<CursorManager>
    {
        [SerializeField] private Texture2D _cursor;
        [SerializeField] private Texture2D _hoverCursor;
        [SerializeField] private Vector2 _hotspot;

        protected override void Init()
        {
            EventManager.Instance.AddEventListener<CursorButtonEvent>(OnCursorButtonEvent);
            // Comes before UpdateSystemCursor because SetCursor reads SystemCursor from the active
            // ValderaPlayerProfile.
            ValderaPlayerProfile.Initialize();
            UpdateSystemCursor();
        }

        protected override void OnDestroy()
        {
            // ?. skips the call when Instance is null, for example when the event manager is gone
            // during teardown.
            EventManager.Instance?.RemoveEventListener<CursorButtonEvent>(OnCursorButtonEvent);
        }

        public void UpdateSystemCursor()
        {
            SetCursor(_cursor);
        }

        private void OnCursorButtonEvent(CursorButtonEvent cursorButtonEvent)
        {
            // Any subtype other than MouseOver, which means MouseOut, restores the normal cursor.
            SetCursor(cursorButtonEvent.EventSubtype == CursorButtonEventType.MouseOver ? _hoverCursor : _cursor);
        }

        private void SetCursor(Texture2D texture)
        {
            if (ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>().SystemCursor)
            {
                // A null texture makes Unity show the system's default cursor, so the hotspot does
                // not matter.
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
            else
            {
                Cursor.SetCursor(texture, _hotspot, CursorMode.Auto);
            }
        }
    }
}
