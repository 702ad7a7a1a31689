/*
 * Shows level guides page by page. A guide is picked from the list, from the active scene, or by
 * the next and previous steps. A separate screenshot view is driven by WalkthroughLevel toggles.
 * Opening mutes the level timer and pauses the level if one exists, and closing undoes both.
 * ShowFromLevel sets the current guide and its index, shows page zero, hides toggles for pages the
 * guide lacks and rebinds the visible ones to ShowPage.
 */
using System.Collections.Generic;
using Level;
using Belmera.Game.Level;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Profile;

namespace Main
{
	public class Walkthrough : Window
	{
		[SerializeField]
		private Image _levelImage;

		[SerializeField]
		private TextMeshProUGUI _levelDescription;

		[SerializeField]
		private TextMeshProUGUI _levelName;

		[SerializeField]
		private WalkthroughLevel[] _walkthroughLevels;

		[SerializeField]
		private List<Guide> _guides;

		[SerializeField]
		private List<Toggle> pageToggles;

		[SerializeField]
		private Button _nextButton;

		[SerializeField]
		private Button _prevButton;

		private Guide _currentGuide;

		private int _currentIndex;

		private List<Toggle> _activeToggles;

		public List<Guide> Guides => _guides;

		public override void Show()
		{
			base.Show();
			LevelTimer.Instance.Mute();
			if (Belmera.Game.Level.Level.Instance != null)
			{
				Belmera.Game.Level.Level.Instance.Paused = true;
			}
		}

		public override void Close()
		{
			base.Close();
			LevelTimer.Instance.UnMute();
			if (Belmera.Game.Level.Level.Instance != null)
			{
				Belmera.Game.Level.Level.Instance.Paused = false;
			}
		}

		public void ShowFromScene()
		{
			// Bonus guides sit 50 places after the regular ones: scene "Level 3 bonus" gives 3 +
			// 50 = 53, which is Guides[52].
			bool isBonusLvl = SceneManager.GetActiveScene().name.Contains("bonus");
			int sceneNumber = GetSceneNumber();
			if (isBonusLvl)
			{
				sceneNumber += 50;
			}
			Guide guide = Guides[sceneNumber - 1];
			ShowFromLevel(guide);
		}

		public int GetSceneNumber()
		{
			Scene scene = SceneManager.GetActiveScene();
			// Returns the first space-separated word that starts with a digit, parsed as a number,
			// or 0 when no word does.
			foreach (string word in scene.name.Split(' '))
			{
				if (char.IsDigit(word[0]))
				{
					return int.Parse(word);
				}
			}
			return 0;
		}

		public void ShowFromLevel(Guide guide)
		{
			_currentGuide = guide;
			_currentIndex = _guides.IndexOf(_currentGuide);
			ShowPage(0);
			pageToggles[0].isOn = true;
			_levelName.SetText(guide.LevelName);
			_activeToggles = new List<Toggle>();
			foreach (Toggle pageToggle in pageToggles)
			{
				pageToggle.gameObject.SetActive(true);
			}
			// Bonus guides keep the last toggle visible: with five toggles and three pages,
			// toggles 2 and 3 are hidden, leaving 0, 1 and 4 for pages 0, 1 and 2.
			int bonusShift = (guide.IsBonusLvl ? 1 : 0);
			for (int i = guide.Pages.Count - bonusShift; i < pageToggles.Count - bonusShift; i++)
			{
				pageToggles[i].gameObject.SetActive(false);
			}
			foreach (Toggle toggle in pageToggles)
			{
				if (toggle.gameObject.activeSelf)
				{
					_activeToggles.Add(toggle);
					// Old listeners are removed so that repeated calls do not stack handlers; each
					// new handler maps its toggle's place among the visible toggles to a page
					// index.
					toggle.onValueChanged.RemoveAllListeners();
					toggle.onValueChanged.AddListener(delegate(bool t)
					{
						if (t)
						{
							ShowPage(_activeToggles.IndexOf(toggle), t);
						}
					});
				}
			}
			// Next and Previous index the guide list directly, so these checks keep them in range.
			_nextButton.interactable = _currentIndex < _guides.Count - 1;
			_prevButton.interactable = _currentIndex > 0;
			// Show is skipped when the window is already open, so moving between guides does not
			// repeat the pause and mute.
			if (!_window.activeSelf)
			{
				Show();
			}
		}

		public void Next()
		{
			ShowFromLevel(Guides[_currentIndex + 1]);
		}

		public void Previous()
		{
			ShowFromLevel(Guides[_currentIndex - 1]);
		}

		private void Start()
		{
			ValderaPlayerProfile profile = ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>();
			foreach (WalkthroughLevel walkthroughLevel in _walkthroughLevels)
			{
				// A level's walkthrough opens once the level named before it is complete.
				walkthroughLevel.Toggle.interactable = string.IsNullOrEmpty(walkthroughLevel.ActivateAfterLevel) || profile.GetLevelResults(0).Exists(r => r.LevelName == walkthroughLevel.ActivateAfterLevel);
			}
		}

		private void ShowPage(int index, bool isOn)
		{
			if (isOn)
			{
				ShowPage(index);
			}
		}

		public void ShowPage(int index)
		{
			string text = string.Empty;
			foreach (GuideString guideString in _currentGuide.Pages[index].Strings)
			{
				// Each guide string goes on its own line, with a trailing newline after the last.
				text = text + Guide.Page.GetString(guideString) + "\n";
			}
			_levelDescription.SetText(text);
			// Page screenshots are named by 1-based page number, so page 0 loads
			// Guides/<ScreenshotName>/1.png.
			_levelImage.sprite = GetSprite(_currentGuide.ScreenshotName + "/" + (index + 1));
		}

		private Sprite GetSprite(string fileName)
		{
			byte[] data = File.ReadAllBytes(Application.streamingAssetsPath + "/Guides/" + fileName + ".png");
			// LoadImage replaces the starting 746 by 472 size with the PNG's own size.
			Texture2D texture2D = new Texture2D(746, 472, TextureFormat.RGB24, false);
			texture2D.LoadImage(data);
			return Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f), 100f);
		}

		public void ShowSelectedLevel()
		{
			// The view is cleared first so it stays blank when no level toggle is on; the first
			// level whose toggle is on fills it.
			_levelImage.sprite = null;
			_levelImage.color = Color.clear;
			_levelDescription.text = "";
			foreach (WalkthroughLevel walkthroughLevel in _walkthroughLevels)
			{
				if (walkthroughLevel.Toggle.isOn)
				{
					_levelImage.sprite = walkthroughLevel.Screenshot;
					_levelImage.color = Color.white;
					_levelDescription.text = LocalizationManager.Instance.GetString(walkthroughLevel.Description);
					// Literal backslash-n pairs in the localized text become line breaks.
					_levelDescription.text = _levelDescription.text.Replace("\\n", "\n");
					break;
				}
			}
		}
	}
}
