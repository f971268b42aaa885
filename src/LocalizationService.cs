using VallaTra.Utils;
using System.Collections.Generic;
using UnityEngine;

namespace VallaTra
{
    /// <summary>
    /// Looks up player-facing texts by key in the English table (Resources/Localization/English,
    /// one "key=text" per line). The table is read on the first lookup. A key that is not in the
    /// table comes back unchanged.
    /// </summary>
    public class LocalizationService : Singleton<LocalizationService>
    {
        private const string TABLE_PATH = "Localization/English";

        private Dictionary<string, string> texts;

        public string GetTextByKey(string key)
        {
            if (texts == null)
            {
                LoadTable();
            }
            string text;
            if (key != null && texts.TryGetValue(key, out text))
            {
                return text;
            }
            return key;
        }

        /// <summary>
        /// Splits each line at its first '='; lines without one are skipped.
        /// </summary>
        private void LoadTable()
        {
            texts = new Dictionary<string, string>();
            TextAsset table = Resources.Load<TextAsset>(TABLE_PATH);
            string[] lines = table.text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd('\r');
                int separator = line.IndexOf('=');
                if (separator > 0)
                {
                    texts[line.Substring(0, separator)] = line.Substring(separator + 1);
                }
            }
        }
    }
}
