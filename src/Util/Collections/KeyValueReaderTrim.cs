/*
 * Wraps another pair reader and passes MoveNext, Reset and Dispose straight through, trimming the
 * key and value only when Current is read.
 */
using System.Collections;
using System.Collections.Generic;

namespace Talrotro.Util.Collections
{
    /// <summary>
    /// Reads the key value pairs of an underlying reader with white space trimmed from key and value.
    /// </summary>
    public class KeyValueReaderTrim : IEnumerator<KeyValuePair<string, string>>
    {
        private readonly IEnumerator<KeyValuePair<string, string>> _reader;

        public KeyValueReaderTrim(IEnumerator<KeyValuePair<string, string>> reader)
        {
            _reader = reader;
        }

        public KeyValuePair<string, string> Current
        {
            // Trims on every read, not once per move; a null key or value from the underlying
            // reader throws NullReferenceException here.
            get { return new KeyValuePair<string, string>(_reader.Current.Key.Trim(), _reader.Current.Value.Trim()); }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            return _reader.MoveNext();
        }

        public void Reset()
        {
            _reader.Reset();
        }

        public void Dispose()
        {
            // Disposing the wrapper also disposes the wrapped reader.
            _reader.Dispose();
        }
    }
}
