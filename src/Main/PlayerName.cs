/*
 * Builds the menu's player label: a greeting with the active profile's player name, followed by
 * the localized change-player prompt.
 */
using Profile;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;

namespace Main
{
	public class PlayerName : SceneSingleton<PlayerName>
	{
		[SerializeField]
		[LocalizationKey]
		private string _helloTextKey;

		[SerializeField]
		[LocalizationKey]
		private string _changePlayerTextKey;

		private string _helloText;

		private TextMeshProUGUI _text;

		protected override void Init()
		{
			_text = GetComponent<TextMeshProUGUI>();
			// The greeting template is read once here, while the prompt is looked up on every
			// update.
			_helloText = LocalizationManager.Instance.GetString(_helloTextKey);
			UpdatePlayerName();
		}

		public void UpdatePlayerName()
		{
			string playerName = ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>().PlayerName;
			// With no player name the greeting is dropped, so the label is a space followed by the
			// prompt.
			_text.text = ((!string.IsNullOrEmpty(playerName)) ? _helloText.Replace("%PLAYER_NAME%", playerName) : "");
			_text.text = _text.text + " " + LocalizationManager.Instance.GetString(_changePlayerTextKey);
		}
	}
}
