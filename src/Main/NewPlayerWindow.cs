/*
 * Lets the user name a player. The window opens by itself after the preloader when no profile is
 * active, and otherwise opens on demand. Each edit re-runs the button checks. CreatePlayer names
 * or switches the profile, sets the tutorial flag, refreshes the PlayerName label and opens the
 * difficulty window.
 */
using System.Collections;
using System.Linq;
using Profile;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Level;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;

namespace Main
{
	public class NewPlayerWindow : Window
	{
		[SerializeField]
		private TMP_InputField _inputField;

		[SerializeField]
		private UnityEngine.UI.Button _cancelButton;

		[SerializeField]
		private UnityEngine.UI.Button _okButton;

		[SerializeField]
		private Window _difficultWIndow;

		private void Start()
		{
			// Opens by itself only when there is no active profile name and no corrupted profile;
			// ProfileErrorWindow reports a corrupted profile.
			if (string.IsNullOrEmpty(ProfileManager.Instance.ActiveProfileName) && !ProfileManager.CurrentProfileCorrupted)
			{
				StartCoroutine(DelayedShow());
			}
		}

		private IEnumerator DelayedShow()
		{
			// Checks every 0.1 s until the preloader object is hidden, then waits a further 0.3 s
			// before showing.
			while (Preloader.Instance.gameObject.activeInHierarchy)
			{
				yield return new WaitForSeconds(0.1f);
			}
			yield return new WaitForSeconds(0.3f);
			Show();
		}

		public override void Show()
		{
			base.Show();
			UpdateButtons();
			// The field is filled with the localized "player" text only when the active profile
			// has no player name yet; otherwise it starts empty.
			_inputField.text = ((!string.IsNullOrEmpty(ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>().PlayerName)) ? "" : LocalizationManager.Instance.GetString("player"));
		}

		public void OnInputChange()
		{
			UpdateButtons();
		}

		private void UpdateButtons()
		{
			_cancelButton.interactable = !string.IsNullOrEmpty(ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>().PlayerName);
			// OK needs non-blank text that matches no existing profile name under a
			// current-culture, case-insensitive compare, so "Hero" is refused when "hero" exists.
			_okButton.interactable = !string.IsNullOrWhiteSpace(_inputField.text) && ProfileManager.Instance.GetProfileNames().All((string n) => !string.Equals(n, _inputField.text, System.StringComparison.CurrentCultureIgnoreCase));
		}

		public void CreatePlayer()
		{
			// An unnamed active profile is renamed in place; when the active profile is already
			// named, the typed name goes to SetActiveProfile instead.
			if (string.IsNullOrEmpty(ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>().PlayerName))
			{
				ProfileManager.Instance.RenameActiveProfile(_inputField.text);
			}
			else
			{
				ProfileManager.Instance.SetActiveProfile<ValderaPlayerProfile>(_inputField.text);
			}
			ValderaPlayerProfile activeProfile = ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>();
			// The tutorial flag is stored per game mode, so it is set once under Easy and once
			// under Hard; the profile then gets its own mode back.
			int gameMode = activeProfile.GameMode;
			activeProfile.GameMode = GameMode.Easy;
			activeProfile.SavePersistentResourceCount("tutorial", 1f);
			activeProfile.GameMode = GameMode.Hard;
			activeProfile.SavePersistentResourceCount("tutorial", 1f);
			activeProfile.GameMode = gameMode;
			PlayerName.Instance.UpdatePlayerName();
			Close();
			_difficultWIndow.Show();
		}
	}
}
