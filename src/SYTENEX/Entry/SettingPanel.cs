using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Entry
{
    /// <summary>
    /// The main menu's settings panel. Its toggles are on while music and sound play; the player's
    /// change of one switches that setting.
    /// </summary>
    public class SettingPanel : MonoBehaviour
    {
        [SerializeField] private Toggle musicToggle;
        [SerializeField] private Toggle soundToggle;

        private void Awake()
        {
            musicToggle.onValueChanged.AddListener(isOn => SoundManager.ToggleMusicSetting());
            soundToggle.onValueChanged.AddListener(isOn => SoundManager.ToggleSoundSetting());
        }

        /// <summary>
        /// Shows the saved settings without raising the toggles' events.
        /// </summary>
        private void OnEnable()
        {
            musicToggle.SetIsOnWithoutNotify(!SoundManager.IsMuteMusic);
            soundToggle.SetIsOnWithoutNotify(!SoundManager.IsMuteSound);
        }
    }
}
