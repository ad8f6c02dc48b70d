using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Talrotro.Util.Collections
{
    /// <summary>
    /// Joins a string that is sent in packets back into one.  When the string at the packet index
    /// starts with the header, the header's number tells how many strings, that one included, are
    /// joined into the string at the packet index; the strings after them move down.
    /// </summary>
    public class StringListPacketAssembler : IStringList
    {
        private readonly IStringList _list;
        private readonly int _index;
        private readonly int _packetCount = 1;
        private readonly string _assembled;

        public StringListPacketAssembler(IStringList list, int index, string headerPattern)
        {
            _list = list;
            _index = index;
            if (index >= list.Count)
                return;

            Match header = Regex.Match(list[index], "^" + headerPattern);
            if (!header.Success)
                return;

            _packetCount = int.Parse(header.Groups[1].Value);
            StringBuilder assembled = new StringBuilder(list[index].Substring(header.Length));
            for (int i = index + 1; i < index + _packetCount && i < list.Count; ++i)
                assembled.Append(list[i]);
            _assembled = assembled.ToString();
        }

        public int Count
        {
            get { return (_assembled == null) ? _list.Count : Math.Max(_index + 1, _list.Count - _packetCount + 1); }
        }

        /// <remarks>An index past the end reads through to the underlying list.</remarks>
        public string this[int index]
        {
            get
            {
                if (_assembled == null || index < _index)
                    return _list[index];
                return (index == _index) ? _assembled : _list[index + _packetCount - 1];
            }
        }
    }
}
