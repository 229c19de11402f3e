using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Default.Utils
{
    public static class NameGenerator
    {
        private static readonly string[] syllables = { "ka", "ro", "mi", "tu", "ze", "la", "vo", "ri", "sa", "den", "gor", "bel", "nix", "tor" };

        /// <summary>
        /// The lines of a Resources text asset, or null when there is none.
        /// </summary>
        public static string[] LoadNames(string file)
        {
            TextAsset asset = Resources.Load<TextAsset>(file);
            return asset == null ? null : asset.text.Split('\n').Select(line => line.Trim()).Where(line => line != "").ToArray();
        }

        /// <summary>
        /// Two or three random syllables, capitalised.
        /// </summary>
        public static string GetName()
        {
            string name = "";
            for (int i = Random.Range(2, 4); i > 0; i--)
            {
                name += syllables[Random.Range(0, syllables.Length)];
            }
            return char.ToUpper(name[0]) + name.Substring(1);
        }
    }
}
