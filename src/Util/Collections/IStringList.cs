namespace Talrotro.Util.Collections
{
    /// <summary>
    /// Represents a read-only list of strings, such as the arguments of a subscription.
    /// </summary>
    public interface IStringList
    {
        /// <summary>
        /// Gets the number of strings in the list.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// Gets the string at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index.</param>
        string this[int index] { get; }
    }
}
