using System;

namespace Talrotro.Util.Collections
{
    /// <summary>
    /// Represents the strings of an underlying list from a start index on.
    /// </summary>
    public class StringListSubset : IStringList
    {
        private readonly IStringList _list;
        private readonly int _start;

        public StringListSubset(IStringList list, int start)
        {
            _list = list;
            _start = start;
        }

        public int Count
        {
            get { return Math.Max(0, _list.Count - _start); }
        }

        public string this[int index]
        {
            get { return _list[_start + index]; }
        }
    }
}
