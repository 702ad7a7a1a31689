/*
 * An event whose only subtype is AddLocaleToAllLocalizators; the constructor sets no target.
 */
using Belmera.Common.Events;

namespace Belmera.Common.Localization
{
    public enum LocalizationEventType
    {
        AddLocaleToAllLocalizators
    }

    public class LocalizationEvent : BaseEvent<LocalizationEventType, object>
    {
        public LocalizationEvent(LocalizationEventType subtype)
        {
            EventSubtype = subtype;
        }
    }
}
