/*
 * Plays soundtrack previews and saves track files to a folder under the user's documents. _tracks,
 * _playPauseButtons and _trackNames are read by the same index. PlayPause and Close switch the
 * music and redraw the icons. SaveTrack(int) only works out the folder and opens the confirmation
 * window, whose Ok calls SaveTrack(int, string) to copy the file.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Belmera.Common.Audio;

namespace Main
{
	public class Soundtracks : Window
	{
		[Serializable]
		private struct ButtonState
		{
			public Sprite NormalSprite;

			public SpriteState SpriteState;
		}

		[SerializeField]
		private AudioClip _mainTrack;

		[SerializeField]
		private AudioClip[] _tracks;

		[SerializeField]
		private Button[] _playPauseButtons;

		[SerializeField]
		private string[] _trackNames;

		[SerializeField]
		private ButtonState _playsSpriteState;

		[SerializeField]
		private ButtonState _pauseSpriteState;

		[SerializeField]
		private SoundtrackConfirmation _confirmationWindow;

		/// <summary>
		/// Index of the previewed track, or -1 while the main track plays.
		/// </summary>
		private int _currentPlaying = -1;

		public override void Close()
		{
			base.Close();
			_currentPlaying = -1;
			AudioManager.Instance.PlayMusic(_mainTrack);
			UpdateIcons();
		}

		public void PlayPause(int trackIndex)
		{
			// Pressing the button of the track already playing returns to the main track.
			if (_currentPlaying == trackIndex)
			{
				_currentPlaying = -1;
				AudioManager.Instance.PlayMusic(_mainTrack);
			}
			else
			{
				_currentPlaying = trackIndex;
				AudioManager.Instance.PlayMusic(_tracks[trackIndex]);
			}
			UpdateIcons();
		}

		public void SaveTrack(int trackIndex)
		{
			string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify);
			// On macOS a Documents folder is added under the Personal folder, before the
			// product-name folder.
			if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
			{
				folderPath = Path.Combine(folderPath, "Documents");
			}
			folderPath = Path.Combine(folderPath, Application.productName);
			_confirmationWindow.Show(folderPath, trackIndex);
		}

		public void SaveTrack(int trackIndex, string documentsPath)
		{
			if (!Directory.Exists(documentsPath))
			{
				Directory.CreateDirectory(documentsPath);
			}
			// Copies StreamingAssets/Soundtrack/<name> into the folder, overwriting any file with
			// the same name.
			File.Copy(Path.Combine(Application.streamingAssetsPath, "Soundtrack", _trackNames[trackIndex]), Path.Combine(documentsPath, _trackNames[trackIndex]), true);
		}

		private void UpdateIcons()
		{
			for (int i = 0; i < _playPauseButtons.Length; i++)
			{
				Button button = _playPauseButtons[i];
				// Only the button of the playing track gets the pause look, in both its image
				// sprite and its transition sprites.
				button.GetComponent<Image>().sprite = ((i == _currentPlaying) ? _pauseSpriteState.NormalSprite : _playsSpriteState.NormalSprite);
				button.spriteState = ((i == _currentPlaying) ? _pauseSpriteState.SpriteState : _playsSpriteState.SpriteState);
			}
		}
	}
}
