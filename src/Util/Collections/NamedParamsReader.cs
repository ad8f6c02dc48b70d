using System.Collections;
using System.Collections.Generic;

namespace Talrotro.Util.Collections
{
    /// <summary>
    /// Reads "Name=Value" strings as key value pairs, split at the first '='.  A string without
    /// '=' gives its text as key and an empty value.
    /// </summary>
    public class NamedParamsReader : IEnumerator<KeyValuePair<string, string>>
    {
        private readonly IStringList _list;
        private int _index = -1;
        private KeyValuePair<string, string> _current;

        public NamedParamsReader(IStringList list)
        {
            _list = list;
        }

        public KeyValuePair<string, string> Current
        {
            get { return _current; }
        }

        object IEnumerator.Current
        {
            get { return _current; }
        }

        public bool MoveNext()
        {
            if (++_index >= _list.Count)
                return false;

            string entry = _list[_index];
            int separator = entry.IndexOf('=');
            _current = (separator < 0)
                ? new KeyValuePair<string, string>(entry, string.Empty)
                : new KeyValuePair<string, string>(entry.Substring(0, separator), entry.Substring(separator + 1));
            return true;
        }

        public void Reset()
        {
            _index = -1;
        }

        public void Dispose() { }
    }
}
