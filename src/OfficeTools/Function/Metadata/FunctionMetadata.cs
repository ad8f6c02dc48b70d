using System;
using System.Collections.Generic;
using System.Globalization;

namespace Talrotro.OfficeTools.Function.Metadata
{
    /// <summary>
    /// Describes the optional arguments of a worksheet function and maps them from the spelling
    /// that a user types ("display notation") to the standard one.
    /// </summary>
    public abstract class FunctionMetadata
    {
        private readonly List<KeyValuePair<string, Type[]>> _options = new List<KeyValuePair<string, Type[]>>();

        /// <summary>
        /// Adds an optional argument.
        /// </summary>
        /// <param name="name">The standard name of the option.</param>
        /// <param name="valueTypes">The types its value may take, tried in order: bool, int, string (any text) or an enum (a member name).</param>
        protected void AddOption(string name, params Type[] valueTypes)
        {
            _options.Add(new KeyValuePair<string, Type[]>(name, valueTypes));
        }

        /// <summary>
        /// Rewrites an option's key and value to their standard spelling.
        /// </summary>
        /// <param name="key">The name of the argument, in any case.</param>
        /// <param name="value">The value of the argument.</param>
        /// <returns><c>true</c> if <paramref name="key"/> names an option of the function; otherwise, <c>false</c>, and key and value stay as they are.</returns>
        /// <exception cref="FunctionMetadataException">The option does not take the value.</exception>
        public bool MapDisplayKeyValueToStandard(ref string key, ref string value)
        {
            foreach (KeyValuePair<string, Type[]> option in _options)
            {
                if (string.Equals(option.Key, key, StringComparison.OrdinalIgnoreCase))
                {
                    value = StandardValue(option, value);
                    key = option.Key;
                    return true;
                }
            }
            return false;
        }

        private static string StandardValue(KeyValuePair<string, Type[]> option, string value)
        {
            foreach (Type type in option.Value)
            {
                bool flag;
                int number;
                if (type == typeof(string))
                    return value;
                if (type == typeof(bool) && bool.TryParse(value, out flag))
                    return flag.ToString();
                if (type == typeof(int) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                    return number.ToString(CultureInfo.InvariantCulture);
                if (type.IsEnum)
                {
                    foreach (string name in Enum.GetNames(type))
                        if (string.Equals(name, value, StringComparison.OrdinalIgnoreCase))
                            return name;
                }
            }
            throw new FunctionMetadataException(string.Format("Invalid value '{0}' for option '{1}'", value, option.Key));
        }
    }
}
