/*
 * Watches each frame for a profile flagged as corrupted. When the flag is set, it shows a message
 * naming that profile, passes an empty name to SetActiveProfile and clears the flag.
 */
using Profile;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;

namespace Main
{
	public class ProfileErrorWindow : Window
	{
		[SerializeField]
		private TextMeshProUGUI _text;

		[SerializeField]
		[LocalizationKey]
		private string _textKey;

		private void Update()
		{
			if (ProfileManager.CurrentProfileCorrupted)
			{
				string text = LocalizationManager.Instance.GetString(_textKey);
				text = text.Replace("%PLAYER_NAME%", ProfileManager.CorruptedProfileName);
				_text.text = text;
				ProfileManager.Instance.SetActiveProfile<ValderaPlayerProfile>("");
				// Clearing the flag stops the message from being rebuilt and the window from being
				// reshown on the next frame.
				ProfileManager.CurrentProfileCorrupted = false;
				Show();
			}
		}
	}
}
