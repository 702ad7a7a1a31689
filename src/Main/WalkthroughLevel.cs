/*
 * Describes one level in the walkthrough list. It labels its toggle with the level prefix and
 * number, gives the localization key of the description, and loads the matching screenshot from
 * StreamingAssets/Guides under that same key.
 */
using System.IO;
using Level;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Belmera.Common.Localization;

namespace Main
{
	public class WalkthroughLevel : MonoBehaviour
	{
		[SerializeField]
		private ValderaLevelConfig _levelConfig;

		[SerializeField]
		private string _activateAfterLevel;

		private Toggle _toggle;

		public ValderaLevelConfig LevelConfig => _levelConfig;

		/// <summary>
		/// Every read loads the file and builds a new texture and sprite.
		/// </summary>
		public Sprite Screenshot => GetSprite();

		public string Description
		{
			get
			{
				// Parsing drops leading zeros: LevelNum "07" gives "Walkthrough_7", or
				// "Walkthrough_bonus_7" for a bonus level.
				int num = int.Parse(_levelConfig.LevelNum);
				if (_levelConfig.IsBonus)
				{
					return "Walkthrough_bonus_" + num;
				}
				return "Walkthrough_" + num;
			}
		}

		public Toggle Toggle
		{
			get
			{
				if (_toggle == null)
				{
					_toggle = GetComponent<Toggle>();
				}
				return _toggle;
			}
		}

		public string ActivateAfterLevel => _activateAfterLevel;

		private void Awake()
		{
			// The label uses LevelNum as written, so "07" stays "07" here.
			GetComponentInChildren<TextMeshProUGUI>().text = LocalizationManager.Instance.GetString(_levelConfig.LevelPrefixKey) + " " + _levelConfig.LevelNum;
		}

		private Sprite GetSprite()
		{
			byte[] data = File.ReadAllBytes(Application.streamingAssetsPath + "/Guides/" + Description + ".png");
			Texture2D texture2D = new Texture2D(2, 2);
			texture2D.LoadImage(data);
			return Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f), 100f);
		}
	}
}
