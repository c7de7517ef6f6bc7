// Small working replacement for I2 Localization (I2.Loc): terms are read from the project's own
// term table Resources/I2Languages.csv (header "Key,<language>,..."); the first language column
// is the current language. An unknown term gives no translation (null).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static List<string> keys;
        private static Dictionary<string, string> translations;

        public static string GetTranslation(string Term)
        {
            Load();
            string text;
            if (Term != null && translations.TryGetValue(Term, out text) && text.Length > 0)
            {
                return text;
            }
            return null;
        }

        public static List<string> GetTermsList()
        {
            Load();
            return new List<string>(keys);
        }

        private static void Load()
        {
            if (translations != null)
            {
                return;
            }
            keys = new List<string>();
            translations = new Dictionary<string, string>();
            // Real I2 Localization reads its terms from language source assets and can switch the
            // current language; this stub reads one CSV file beside the program, and a missing
            // file gives an empty term list and null for every term, without an error.
            string path = Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.csv");
            if (!File.Exists(path))
            {
                return;
            }
            List<List<string>> rows = ParseCsv(File.ReadAllText(path));
            // Row 0 is the header: Key, then the languages.
            for (int i = 1; i < rows.Count; i++)
            {
                List<string> row = rows[i];
                if (row.Count == 0 || row[0].Length == 0 || translations.ContainsKey(row[0]))
                {
                    continue;
                }
                keys.Add(row[0]);
                translations[row[0]] = row.Count > 1 ? row[1] : string.Empty;
            }
        }

        // Simple CSV: comma separated, fields may be quoted ("" is a quote inside quotes).
        private static List<List<string>> ParseCsv(string text)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        field.Append(c);
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    row.Add(field.ToString());
                    field.Clear();
                }
                else if (c == '\n' || c == '\r')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    {
                        i++;
                    }
                    row.Add(field.ToString());
                    field.Clear();
                    rows.Add(row);
                    row = new List<string>();
                }
                else
                {
                    field.Append(c);
                }
            }
            if (field.Length > 0 || row.Count > 0)
            {
                row.Add(field.ToString());
                rows.Add(row);
            }
            return rows;
        }
    }
}
