using System.Collections.Generic;

namespace server
{
    /// <summary>
    /// Chat word filter. The word list comes from the localization profanity table; each match,
    /// in any letter case, is replaced by as many '*' as it has characters.
    /// </summary>
    public static class Profanity
    {
        private static List<string> _Words = new List<string>();

        public static void SetProfanity(List<string> words)
        {
            _Words = new List<string>();
            for (int i = 0; i < words.Count; i++)
            {
                if (string.IsNullOrEmpty(words[i])) continue;
                _Words.Add(words[i]);
            }
        }

        public static string FilterChange(string text)
        {
            if (string.IsNullOrEmpty(text)) return text;

            for (int i = 0; i < _Words.Count; i++)
            {
                string word = _Words[i];
                int index = text.IndexOf(word, System.StringComparison.OrdinalIgnoreCase);
                while (index >= 0)
                {
                    text = text.Substring(0, index) + new string('*', word.Length) + text.Substring(index + word.Length);
                    index = text.IndexOf(word, index + word.Length, System.StringComparison.OrdinalIgnoreCase);
                }
            }
            return text;
        }
    }
}
