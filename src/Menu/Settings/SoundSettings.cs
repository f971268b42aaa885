/*
 * Toggles game sound on and off from a pair of arrow buttons and remembers the choice in
 * PlayerPrefs as the enum name. Start restores the saved state, shows its localized label and
 * applies it to the global listener volume. Each click takes the next value from an EnumGenerator,
 * stores it, then applies it and updates the label.
 */
using VallaTra.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Menu.Settings
{
    public class SoundSettings : MonoBehaviour
    {
        [SerializeField]
        private Button moveRightButton;
        [SerializeField]
        private Button moveLeftButton;
        [SerializeField]
        private Text textCurrentState;

        private EnumGenerator<SoundState> soundEnumerator;
        private SoundState currentSoundState;

        private SoundState CurrentSoundState { 
            get
            {
                  // A missing key falls back to On, so sound starts enabled on a first run.
                  return (SoundState)System.Enum.Parse(typeof(SoundState),PlayerPrefs.GetString("sndState", SoundState.On.ToString()));
            }
            set
            {
                PlayerPrefs.SetString("sndState", value.ToString());
            }
        }

        private enum SoundState {
            On,
            Off
        }
        // Start is called before the first frame update
        void Start()
        {
            soundEnumerator = new EnumGenerator<SoundState>();
            SetStateText(CurrentSoundState);
            SetAudioSettings(CurrentSoundState);
            moveRightButton.onClick.AddListener(ChangeState);
            // Both arrows run the same handler, and neither passes a direction.
            moveLeftButton.onClick.AddListener(ChangeState);

            // Only a stored On advances the generator here, and the returned value is discarded.
            if(CurrentSoundState == SoundState.On) soundEnumerator.GetNext();
        }

        private void SetStateText(SoundState currentSoundState)
        {
            textCurrentState.text = Singleton<LocalizationService>.Instance.GetTextByKey(currentSoundState.ToString());
        }

        private void ChangeState() {
            CurrentSoundState = soundEnumerator.GetNext();
            SetAudioSettings(CurrentSoundState);
            SetStateText(CurrentSoundState);
        }

        private void SetAudioSettings(SoundState state) {
            // AudioListener.volume is global, so 0 mutes every source in the scene, not only this
            // menu's.
            AudioListener.volume = (state == SoundState.On) ? 1 : 0;
        }
    }
}
