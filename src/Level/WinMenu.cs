/*
 * Win screen that listens to the level-completed handler for its lifetime. It hides the star
 * images above the earned count and grants a puzzle reward flagged by whether all three stars were
 * earned. It then plays the win sound and opens with a "Show" animation.
 */
using Belmera.Common.Audio;
using Belmera.Common.SceneManagement;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Level
{
    public class WinMenu : Window
    {
        [SerializeField] private Image _star1;
        [SerializeField] private Image _star2;
        [SerializeField] private Image _star3;
        [SerializeField] private AudioData _winSound;

        private void Awake()
        {
            ValderaLevel.LevelCompletedHandler += Show;
        }

        private void OnDestroy()
        {
            ValderaLevel.LevelCompletedHandler -= Show;
        }

        public override void Show()
        {
            base.Show();
            // Resets the window's scale to one before the Animator plays the Show state.
            _window.transform.localScale = Vector3.one;
            gameObject.GetComponent<Animator>().Play("Show");
        }

        public void Show(int starsCount)
        {
            // Stars are only ever switched off here: with 2 stars only _star3 is hidden, and with
            // 0 all three are.
            if (starsCount < 3)
            {
                _star3.gameObject.SetActive(false);
            }

            if (starsCount < 2)
            {
                _star2.gameObject.SetActive(false);
            }

            if (starsCount < 1)
            {
                _star1.gameObject.SetActive(false);
            }

            if (starsCount >= 3)
            {
                GetComponent<PuzzleReward>().GivePuzzle(true);
            }
            else
            {
                GetComponent<PuzzleReward>().GivePuzzle(false);
            }

            SceneSingleton<AudioManager>.Instance.PlaySound(null, _winSound);
            Show();
        }

        public void GoToTheMap()
        {
            SwitchScene();
        }

        private void SwitchScene()
        {
            SceneSwitcher.Instance.SwitchScene();
        }
    }
}
