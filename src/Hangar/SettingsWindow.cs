/*
 * Settings screen that mirrors the sound level, music level, joystick centre lock and current
 * language into toggles and upper-case on/off labels, and writes user changes back. Show runs
 * Refresh before the base screen shows, so the controls are correct when it appears. The Sound,
 * Music and LockJoystick handlers each apply one setting and relabel only their own toggle.
 * Language switches the language and then rewrites every label, since all of them are localized
 * strings.
 */
using Game.UI;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;
using Dordevel.UI;

namespace Hangar
{
    public class SettingsWindow : AbstractScreen
    {
        [SerializeField]
        private Toggle sound, music;
        [SerializeField]
        private Text soundText, musicText;
        [SerializeField]
        private Toggle lockJoystick;
        [SerializeField]
        private Text lockJoystickText;
        [SerializeField]
        private Text languageText;

        public void Refresh()
        {
            // Any level above zero counts as on; the handlers below only ever write 1 or 0.
            sound.isOn = SoundManager.GetSoundLevel() > 0;
            music.isOn = SoundManager.GetMusicLevel() > 0;
            lockJoystick.isOn = InputJoystick.LockCenter;

            soundText.text = Localizator.s(sound.isOn ? "on" : "off", SystemLanguage.Unknown).ToUpper();
            musicText.text = Localizator.s(music.isOn ? "on" : "off", SystemLanguage.Unknown).ToUpper();
            lockJoystickText.text = Localizator.s(lockJoystick.isOn ? "on" : "off", SystemLanguage.Unknown).ToUpper();

            // The language label is a fixed literal per language, not a localized key.
            languageText.text = Localizator.GetLanguage() == SystemLanguage.Russian ? "РУССКИЙ" : "ENGLISH";
        }

        public override void Show(object[] args = null)
        {
            Refresh();

            base.Show(args);
        }

        public void Sound(bool state)
        {
            SoundManager.SetSoundLevel(state ? 1 : 0);
            soundText.text = Localizator.s(sound.isOn ? "on" : "off", SystemLanguage.Unknown).ToUpper();
        }

        public void Music(bool state)
        {
            SoundManager.SetMusicLevel(state ? 1 : 0);
            musicText.text = Localizator.s(music.isOn ? "on" : "off", SystemLanguage.Unknown).ToUpper();

        }

        public void LockJoystick(bool state)
        {
            InputJoystick.LockCenter = state;
            lockJoystickText.text = Localizator.s(lockJoystick.isOn ? "on" : "off", SystemLanguage.Unknown).ToUpper();
        }

        public void Language()
        {
            // Flips between the two languages: Russian becomes English, and any other language,
            // English or otherwise, becomes Russian.
            Localizator.SetLanguage(Localizator.GetLanguage() == SystemLanguage.Russian ? SystemLanguage.English : SystemLanguage.Russian);
            languageText.text = Localizator.GetLanguage() == SystemLanguage.Russian ? "РУССКИЙ" : "ENGLISH";
            // These labels are read again after the switch because the on/off strings depend on
            // the new language.
            soundText.text = Localizator.s(sound.isOn ? "on" : "off", SystemLanguage.Unknown).ToUpper();
            musicText.text = Localizator.s(music.isOn ? "on" : "off", SystemLanguage.Unknown).ToUpper();
            lockJoystickText.text = Localizator.s(lockJoystick.isOn ? "on" : "off", SystemLanguage.Unknown).ToUpper();
        }
    }
}
