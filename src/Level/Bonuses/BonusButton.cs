using System.Collections;
using System.Linq;
using Belmera.Game.Bonuses;
using UnityEngine;
using UnityEngine.UI;

namespace Level.Bonuses
{
    /// <summary>
    /// A click activates its bonus, then the button waits out its cooldown. A bonus the level
    /// restricts keeps the button off.
    /// </summary>
    public class BonusButton : MonoBehaviour
    {
        [SerializeField] private Bonus _bonus;
        [SerializeField] private float _cooldown;

        private Button _button;
        private float _cooldownLeft;

        private void Awake()
        {
            _button = GetComponent<Button>();
            _button.onClick.AddListener(OnClick);
        }

        private void Start()
        {
            var config = (ValderaLevelConfig) Belmera.Game.Level.Level.Instance.LevelConfig;
            if (config.RestrictedBonuses.Contains(_bonus))
            {
                _button.interactable = false;
            }
        }

        private void OnClick()
        {
            _bonus.Activate();
            StartCoroutine(Cooldown());
        }

        private IEnumerator Cooldown()
        {
            _button.interactable = false;
            _cooldownLeft = _cooldown;
            while (_cooldownLeft > 0f)
            {
                yield return null;
                _cooldownLeft -= Time.deltaTime;
            }

            _button.interactable = true;
        }

        /// <summary>
        /// Divides the cooldown still to wait: a factor of 2 makes it end twice as soon.
        /// </summary>
        public void ReduceCooldown(float factor)
        {
            _cooldownLeft /= factor;
        }
    }
}
