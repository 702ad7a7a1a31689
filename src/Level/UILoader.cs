/*
 * Creates the UI prefab at start as a sibling of this object and points its Canvas at the main
 * camera.
 */
using UnityEngine;

namespace Level
{
    public class UILoader : MonoBehaviour
    {
        [SerializeField] private GameObject _prefabForUi;
        private GameObject _ui;
    
        // Start is called before the first frame update
        void Start()
        {
            _ui = Instantiate(_prefabForUi);
            _ui.transform.SetParent(transform.parent);
            _ui.GetComponent<Canvas>().worldCamera = Camera.main;
        }
    }
}
