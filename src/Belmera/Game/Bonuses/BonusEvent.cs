/*
 * An event whose target is a bonus, with subtypes Attach, Detach and Активировался.
 */
using Belmera.Common.Events;

namespace Belmera.Game.Bonuses
{
    public enum BonusEventType
    {
        Attach,
        Detach,
        Активировался
    }

    public class BonusEvent : BaseEvent<BonusEventType, Bonus>
    {
        public BonusEvent(BonusEventType subtype, Bonus bonus)
        {
            EventSubtype = subtype;
            Target = bonus;
        }
    }
}
