/*
 * Loads a semicolon-separated phrase table once and looks phrases up by key in the chosen
 * language. TranslationFactory.Get creates the single Translation on first use. switchLanguage
 * picks a column and raises ChangeLanguage so listeners can read their texts again.
 * getPhrasesByControlName then reads from the column last chosen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TranslationTool
{
    public delegate void LanguageSwitched(object sender, EventArgsLanguageChange e);

    public class EventArgsLanguageChange : EventArgs
    {
        public string Language { get; set; }
    }

    public interface ITranslation
    {
        event LanguageSwitched ChangeLanguage;
        void switchLanguage(string lang);
        /// <summary>
        /// Phrase for the key in the current language; second when the table has none.
        /// </summary>
        string getPhrasesByControlName(string key, string second);
    }

    /// <summary>
    /// Hands out the one phrase table, read from Phrases.csv next to the program: a header line
    /// "key;de;en", then one line per key with its phrase in each language.
    /// </summary>
    public static class TranslationFactory
    {
        private static ITranslation translation;

        public static ITranslation Get()
        {
            if (translation == null)
            {
                translation = new Translation(Path.Combine(Path.GetDirectoryName(typeof(TranslationFactory).Assembly.Location), "Phrases.csv"));
            }
            return translation;
        }
    }

    internal class Translation : ITranslation
    {
        private readonly List<string> languages = new List<string>();
        private readonly Dictionary<string, string[]> phrases = new Dictionary<string, string[]>();
        /// <summary>
        /// Index into languages; it starts at 0, the first language of the header. The phrase sits
        /// at column + 1 because row[0] is the key.
        /// </summary>
        private int column = 0;

        public event LanguageSwitched ChangeLanguage;

        public Translation(string file)
        {
            string[] lines = File.ReadAllLines(file, Encoding.UTF8);
            // For the header "key;de;en" this gives ["key", "de", "en"], and removing the first
            // entry leaves ["de", "en"].
            languages.AddRange(lines[0].Split(';'));
            languages.RemoveAt(0);
            for (int i = 1; i < lines.Length; i++)
            {
                string[] parts = lines[i].Split(';');
                // Lines with no semicolon, such as blank ones, are skipped. A later line with the
                // same key replaces an earlier one.
                if (parts.Length > 1)
                {
                    phrases[parts[0]] = parts;
                }
            }
        }

        public void switchLanguage(string lang)
        {
            // The name is lower-cased before the search, so "DE" finds "de" only when the header
            // is written in lower case. An unknown name keeps the previous column, but the event
            // is still raised with that language.
            int index = languages.IndexOf(lang.ToLowerInvariant());
            if (index >= 0)
            {
                column = index;
            }
            if (ChangeLanguage != null)
            {
                ChangeLanguage(this, new EventArgsLanguageChange { Language = languages[column] });
            }
        }

        public string getPhrasesByControlName(string key, string second)
        {
            string[] row;
            // A row that stops before the chosen language's column falls back to second, just as
            // an unknown key does.
            if (phrases.TryGetValue(key, out row) && row.Length > column + 1)
            {
                return row[column + 1];
            }
            return second;
        }
    }
}
