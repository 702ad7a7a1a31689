/*
 * Lists profile names on a fixed set of toggle rows and lets the user delete or switch profiles.
 * Row labels hold the profile names, so DeleteSelectedPlayer and ChangeSelectedPlayer read the
 * chosen name back from the row text. Both methods then refresh the PlayerName label.
 */
using System.Collections.Generic;
using System.Linq;
using GameCursor;
using Profile;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Belmera.Common.Audio;
using Belmera.Common.Profiles;

namespace Main
{
	public class Profiles : Window
	{
		[SerializeField]
		private GameObject[] _playerStrings;

		[SerializeField]
		private UnityEngine.UI.Button _addPlayer;

		[SerializeField]
		private UnityEngine.UI.Button _deletePlayer;

		[SerializeField]
		private ToggleGroup _toggleGroup;

		public override void Show()
		{
			base.Show();
			UpdateUI();
		}

		public void UpdateUI()
		{
			List<string> profileNames = ProfileManager.Instance.GetProfileNames();
			// With three rows, three profiles disable Add; Delete needs at least two profiles, so
			// the last one cannot be removed.
			_addPlayer.interactable = profileNames.Count < _playerStrings.Length;
			_deletePlayer.interactable = profileNames.Count > 1;
			for (int i = 0; i < _playerStrings.Length; i++)
			{
				GameObject playerString = _playerStrings[i];
				if (i < profileNames.Count)
				{
					playerString.SetActive(true);
					playerString.GetComponentInChildren<TextMeshProUGUI>().text = profileNames[i];
					playerString.GetComponent<UnityEngine.UI.Toggle>().isOn = ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>().PlayerName == profileNames[i];
				}
				else
				{
					// Hidden rows are switched off as well, because DeleteSelectedPlayer checks
					// isOn on every row, hidden or not.
					playerString.GetComponent<UnityEngine.UI.Toggle>().isOn = false;
					playerString.SetActive(false);
				}
			}
		}

		public void DeleteSelectedPlayer()
		{
			foreach (GameObject playerString in _playerStrings)
			{
				if (playerString.GetComponent<UnityEngine.UI.Toggle>().isOn)
				{
					ProfileManager.Instance.DeleteProfile<ValderaPlayerProfile>(playerString.GetComponentInChildren<TextMeshProUGUI>().text);
					break;
				}
			}
			PlayerName.Instance.UpdatePlayerName();
			UpdateUI();
		}

		public void ChangeSelectedPlayer()
		{
			// Fullscreen is read before the switch, so the screen size is rechecked only when the
			// new profile's setting differs.
			bool fullscreen = ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>().Fullscreen;
			// Only the first active toggle is used. With none on, the current profile stays
			// active, but its audio and cursor settings are still reapplied.
			foreach (Toggle item in _toggleGroup.ActiveToggles())
			{
				ProfileManager.Instance.SetActiveProfile<ValderaPlayerProfile>(item.GetComponentInChildren<TextMeshProUGUI>().text);
				break;
			}
			AudioManager.Instance.SetSoundVolume(ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>().SoundVolume);
			AudioManager.Instance.SetMusicVolume(ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>().MusicVolume);
			CursorManager.Instance.UpdateSystemCursor();
			if (fullscreen != ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>().Fullscreen)
			{
				ScreensizeManager.Instance.CheckScreenSize();
			}
			Close();
			// For a corrupted profile the label is left to ProfileErrorWindow, which picks up the
			// same flag.
			if (!ProfileManager.CurrentProfileCorrupted)
			{
				PlayerName.Instance.UpdatePlayerName();
			}
		}
	}
}
