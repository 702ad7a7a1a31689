/*
 * Invokes Show when the level's count of the resource becomes positive, and Hide when it drops
 * back. _isShowed makes each event fire only on a change. The listener is active only while this
 * component is enabled.
 */
using Belmera.Common.Events;
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.Events;

public class MagicIndicator : MonoBehaviour
{
    [SerializeField]
    public UnityEvent Show;

    [SerializeField]
    public UnityEvent Hide;

    [SerializeField]
    private Resource _resource;

    private bool _isShowed;

    private void OnEnable()
    {
        SceneSingleton<EventManager>.Instance.AddEventListener<ResourceValueEvent>(OnResources);
    }

    private void OnResources(ResourceValueEvent obj)
    {
        // Every resource event triggers a re-check. The count is cast to int, so 0.5 becomes 0 and
        // counts as empty.
        if((int)SceneSingleton<Belmera.Game.Level.Level>.Instance.GetResourceCount(_resource) > 0)
        {
            if(!_isShowed)
            {
                _isShowed = true;
                Show?.Invoke();
            }
        }
        else
        {
            if(_isShowed)
            {
                _isShowed = false;
                Hide?.Invoke();
            }
        }
    }

    private void OnDisable()
    {
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<ResourceValueEvent>(OnResources);
    }
}
