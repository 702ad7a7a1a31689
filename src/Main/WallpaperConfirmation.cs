/*
 * Asks before saving a wallpaper. Show keeps the folder and puts it into the localized text at
 * %PATH%; Ok passes it to Wallpapers.SaveWallpaper and closes.
 */
using TMPro;
using UnityEngine;
using Belmera.Common.Localization;

namespace Main
{
	public class WallpaperConfirmation : Window
	{
		[SerializeField]
		private Wallpapers _wallpapers;

		[SerializeField]
		private TextMeshProUGUI _text;

		[SerializeField]
		[LocalizationKey]
		private string _localeKey;

		private string _documentPath;

		public void Show(string path)
		{
			Show();
			_documentPath = path;
			string text = LocalizationManager.Instance.GetString(_localeKey);
			text = text.Replace("%PATH%", path);
			_text.text = text;
		}

		public void Ok()
		{
			_wallpapers.SaveWallpaper(_documentPath);
			Close();
		}
	}
}
