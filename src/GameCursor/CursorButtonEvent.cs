/*
 * Carries a cursor button event kind together with the CursorButton that raised it.
 */
using Belmera.Common.Events;

namespace GameCursor
{
	public class CursorButtonEvent : BaseEvent<CursorButtonEventType, CursorButton>
	{
		public CursorButtonEvent(CursorButtonEventType subtype, CursorButton target)
		{
			base.Target = target;
			base.EventSubtype = subtype;
		}
	}
}
