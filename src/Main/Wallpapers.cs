/*
 * Browses the wallpapers in StreamingAssets/Wallpapers and copies the one on display to a folder
 * under the user's documents. Awake lists the files and starts a coroutine that fills the sprite
 * array in the same order. Scroll and Show display the sprite at the current index. Saving goes
 * through the confirmation window, which calls SaveWallpaper(string) with the folder.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;
using Belmera.Common.Events;
using Belmera.Common.Localization;

namespace Main
{
	public class Wallpapers : Window
	{
		[SerializeField]
		private Image _image;

		[SerializeField]
		private WallpaperConfirmation _confirmationWindow;

		private string[] _wallpapersNames;

		private Sprite[] _wallpapers;

		private int _currentIndex;

		private void Awake()
		{
			string folder = Path.Combine(Application.streamingAssetsPath, "Wallpapers");
			// Names are lowercased before the "jpg" ending test, so files ending in ".JPG" are
			// kept.
			_wallpapersNames = Directory.GetFiles(folder, "*.*").Where((string file) => file.ToLower().EndsWith("jpg")).ToArray();
			_wallpapers = new Sprite[_wallpapersNames.Length];
			StartCoroutine(LoadImages());
		}

		private IEnumerator LoadImages()
		{
			int i = 0;
			while (i < _wallpapersNames.Length)
			{
				string path = _wallpapersNames[i];
				WWW localFile = new WWW("file://" + path);
				// Each file is loaded after the previous one finishes; until then its slot in
				// _wallpapers stays null.
				yield return localFile;
				Texture2D texture2D = new Texture2D(1, 1, TextureFormat.ARGB32, false);
				localFile.LoadImageIntoTexture(texture2D);
				// The pivot is the bottom-left corner.
				Sprite sprite = Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), Vector2.zero);
				_wallpapers[i] = sprite;
				EventManager.Instance.DispatchEvent(new LocalizationEvent(LocalizationEventType.AddLocaleToAllLocalizators));
				i++;
			}
		}

		public override void Show()
		{
			base.Show();
			ShowCurrent();
		}

		public void Scroll(int direction)
		{
			_currentIndex += direction;
			if (_currentIndex < 0)
			{
				// Scrolling wraps: with four wallpapers, -1 from index 0 gives 3 and +1 from index
				// 3 gives 0.
				_currentIndex = _wallpapersNames.Length - 1;
			}
			else if (_currentIndex > _wallpapersNames.Length - 1)
			{
				_currentIndex = 0;
			}
			ShowCurrent();
		}

		public void SaveWallpaper()
		{
			string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify);
			if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
			{
				folderPath = Path.Combine(folderPath, "Documents");
			}
			folderPath = Path.Combine(folderPath, Application.productName);
			_confirmationWindow.Show(folderPath);
		}

		public void SaveWallpaper(string documentsPath)
		{
			if (!Directory.Exists(documentsPath))
			{
				Directory.CreateDirectory(documentsPath);
			}
			// The copy keeps the source file name and overwrites any existing file with that name.
			File.Copy(_wallpapersNames[_currentIndex], Path.Combine(documentsPath, Path.GetFileName(_wallpapersNames[_currentIndex])), true);
		}

		private void ShowCurrent()
		{
			_image.preserveAspect = true;
			_image.sprite = _wallpapers[_currentIndex];
		}
	}
}
