using System;

namespace Talrotro.Util.Collections
{
    /// <summary>
    /// Represents an underlying list that holds at least a minimum count of strings; absent, null
    /// and empty strings read as the missing value.
    /// </summary>
    public class StringListSafe : IStringList
    {
        private readonly IStringList _list;
        private readonly int _minCount;
        private readonly string _missingValue;

        public StringListSafe(IStringList list, int minCount, string missingValue)
        {
            _list = list;
            _minCount = minCount;
            _missingValue = missingValue;
        }

        public int Count
        {
            get { return Math.Max(_list.Count, _minCount); }
        }

        public string this[int index]
        {
            get
            {
                string value = (index < _list.Count) ? _list[index] : null;
                return string.IsNullOrEmpty(value) ? _missingValue : value;
            }
        }
    }
}
