/*
 * Main menu behaviour: on Awake it shows the application version label only when cheats are
 * enabled, and Quit exits the application.
 */
using Belmera.Common;
using TMPro;
using UnityEngine;

namespace Main
{
    public class MainMenu : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _version;

        private void Awake()
        {
            _version.gameObject.SetActive(Cheats.Enabled);
            _version.text = Application.version;
        }

        public void Quit()
        {
            Application.Quit();
        }
    }
}
