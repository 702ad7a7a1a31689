/*
 * Asks before saving a soundtrack file. Show keeps the target folder and track index and puts the
 * folder into the localized text at %PATH%; Ok passes both back to Soundtracks.SaveTrack and
 * closes.
 */
using TMPro;
using UnityEngine;
using Belmera.Common.Localization;

namespace Main
{
	public class SoundtrackConfirmation : Window
	{
		[SerializeField]
		private Soundtracks _soundtracks;

		[SerializeField]
		private TextMeshProUGUI _text;

		[SerializeField]
		[LocalizationKey]
		private string _localeKey;

		private string _documentPath;

		private int _trackIndex;

		public void Show(string path, int trackIndex)
		{
			Show();
			_documentPath = path;
			_trackIndex = trackIndex;
			string text = LocalizationManager.Instance.GetString(_localeKey);
			text = text.Replace("%PATH%", path);
			_text.text = text;
		}

		public void Ok()
		{
			_soundtracks.SaveTrack(_trackIndex, _documentPath);
			Close();
		}
	}
}
