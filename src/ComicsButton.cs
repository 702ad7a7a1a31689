/*
 * While the pointer hovers, shows the "UI_show_comics" tooltip anchored to this object with the
 * configured comics number. When the pointer leaves, the tooltip is force-hidden.
 */
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.EventSystems;

public class ComicsButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private string comicsNum;

    public void OnPointerEnter(PointerEventData eventData)
    {
        SceneSingleton<Level.Tooltip>.Instance.Show("UI_show_comics", gameObject, comicsNum);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        SceneSingleton<Level.Tooltip>.Instance.ForceHide();
    }
}
