/*
 * A one-value enum of subtypes for no-resource events: NotEnough.
 */
namespace Level
{
    public enum NoResourceEventType
    {
        NotEnough
    }
}
