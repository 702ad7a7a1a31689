/*
 * The pointer moved over or off a CursorButton; CursorManager chooses its cursor by this.
 */
namespace GameCursor
{
    public enum CursorButtonEventType
    {
        MouseOver,
        MouseOut
    }
}
