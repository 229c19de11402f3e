// Stand-in for the studio's framework (Dordevel): sound levels kept in PlayerPrefs with playing
// logged by clip name, a key table per language read from Resources/Localization.txt, SavePrefs
// over PlayerPrefs, and a rewarded-ads plugin that always has a video loaded and completes it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Dordevel
{
    public static class SoundManager
    {
        public static float GetSoundLevel() => PlayerPrefs.GetFloat("sound_level", 1);
        public static float GetMusicLevel() => PlayerPrefs.GetFloat("music_level", 1);
        public static void SetSoundLevel(float level) { PlayerPrefs.SetFloat("sound_level", level); PlayerPrefs.Save(); }
        public static void SetMusicLevel(float level) { PlayerPrefs.SetFloat("music_level", level); PlayerPrefs.Save(); }

        public static void Play(string soundName)
        {
            if (GetSoundLevel() > 0) Debug.Log("Sound: " + soundName);
        }

        public static void Play(AudioClip clip, Vector3 position, bool loop)
        {
            if (clip) Play(clip.name);
        }

        public static void Play(AudioClip[] clips, Vector3 position, bool loop)
        {
            if (clips != null && clips.Length > 0) Play(clips[UnityEngine.Random.Range(0, clips.Length)], position, loop);
        }

        public static void PlayClick() => Play("click");
    }

    public static class Localizator
    {
        private static Dictionary<string, string[]> table;
        private static string[] languages;

        /// <summary>The text of key in language (Unknown: the current one); a missing key gives the key.</summary>
        public static string s(string key, SystemLanguage language = SystemLanguage.Unknown)
        {
            if (table == null)
            {
                string[] lines = Resources.Load<TextAsset>("Localization").text.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l != "").ToArray();
                languages = lines[0].Split('\t');
                table = lines.Skip(1).Select(l => l.Split('\t')).ToDictionary(r => r[0]);
            }
            int column = Array.IndexOf(languages, (language == SystemLanguage.Unknown ? GetLanguage() : language).ToString());
            return key != null && table.TryGetValue(key, out string[] row) && column > 0 && column < row.Length && row[column] != "" ? row[column] : key;
        }

        public static SystemLanguage GetLanguage() => (SystemLanguage)PlayerPrefs.GetInt("language", (int)SystemLanguage.English);
        public static void SetLanguage(SystemLanguage language) { PlayerPrefs.SetInt("language", (int)language); PlayerPrefs.Save(); }
    }

    public static class SavePrefs
    {
        public static int Get(string key, int defaultValue) => PlayerPrefs.GetInt(key, defaultValue);
        public static int GetInt(string key, int defaultValue) => PlayerPrefs.GetInt(key, defaultValue);
        public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
        public static string GetString(string key, string defaultValue) => PlayerPrefs.GetString(key, defaultValue);
        public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);
        public static void Save() => PlayerPrefs.Save();
    }

    public static class DordevelLocator
    {
        private static readonly DordevelPlugin plugin = new DordevelPlugin();
        public static DordevelPlugin getPlugin() => plugin;
    }

    /// <summary>Rewarded ads: a video is always loaded, and showing it completes at once.</summary>
    public class DordevelPlugin
    {
        public bool IsRewardedVideoLoaded => true;

        public void ShowRewardedVideoAd(Action onSuccess)
        {
            Debug.Log("Ad: rewarded video shown");
            onSuccess?.Invoke();
        }
    }
}
