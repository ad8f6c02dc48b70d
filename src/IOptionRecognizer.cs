namespace Talrotro.Rtd.Framework
{
    /// <summary>
    /// Defines an interface to determine whether the parameter is header option or normal parameter when parsing parameters.
    /// </summary>
    public interface IOptionRecognizer
    {
        /// <summary>
        /// Determines whether the specified key is header option.
        /// </summary>
        /// <param name="key">The name of parameter.</param>
        /// <param name="value">The value of parameter.</param>
        /// <returns>
        ///   <c>true</c> if <paramref name="key"/> is header option; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="Talrotro.Rtd.Framework.RtdException.InvalidParameter">
        /// Invalid value
        /// </exception>
        bool Recongnize(ref string key, ref string value);
    }
}
