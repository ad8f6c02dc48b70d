using System.Collections.Generic;

namespace Talrotro.Util.Collections
{
    /// <summary>
    /// Splits a text into its trimmed, non-empty pieces between separators.
    /// </summary>
    public class StringSplitter
    {
        private readonly List<string> _data = new List<string>();

        public StringSplitter(string text, params char[] separators)
        {
            foreach (string piece in text.Split(separators))
            {
                string trimmed = piece.Trim();
                if (trimmed.Length > 0)
                    _data.Add(trimmed);
            }
        }

        /// <summary>
        /// Gets the pieces of the text.
        /// </summary>
        public List<string> Data
        {
            get { return _data; }
        }
    }
}
