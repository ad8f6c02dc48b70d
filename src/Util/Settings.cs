namespace Talrotro.Util
{
    /// <summary>
    /// Represents a persisted setting that can be read and written.
    /// </summary>
    public interface ISetting<T>
    {
        T Value { get; set; }
    }

    /// <summary>
    /// Represents a persisted setting that can be read.
    /// </summary>
    public interface ISettingReader<T>
    {
        T Value { get; }
    }
}
