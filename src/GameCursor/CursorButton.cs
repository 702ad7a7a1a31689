/*
 * Reports the pointer entering and leaving this UI object as CursorButtonEvents through the shared
 * EventManager, with MouseOver or MouseOut as the subtype and the component itself as the target.
 */
using UnityEngine.EventSystems;
using Belmera.Common.Events;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace GameCursor
{
	public class CursorButton : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler
	{
		public void OnPointerEnter(PointerEventData eventData)
		{
			EventManager.Instance.DispatchEvent(new CursorButtonEvent(CursorButtonEventType.MouseOver, this));
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			EventManager.Instance.DispatchEvent(new CursorButtonEvent(CursorButtonEventType.MouseOut, this));
		}
	}
}
