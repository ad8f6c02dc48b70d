using Talrotro.Util.Collections;

namespace Talrotro.Rtd.Framework
{
    /// <summary>
    /// Represents an aggregrate data Iterator.
    /// </summary>
    public interface ITopicDataIterator
    {
        /// <summary>
        /// Gets the number of topics in this data container.
        /// </summary>
        /// <value>The length.</value>
        /// <exception cref="Talrotro.Rtd.Framework.RtdException.RefererObjectDisposed">
        /// The data provider is stop.
        /// </exception>
        int Length { get; }
        /// <summary>
        /// Moves to the next item.
        /// </summary>
        void MoveNext();
        /// <summary>
        /// Gets the topic id of the current item.
        /// </summary>
        /// <value>The topic id.</value>
        /// <exception cref="Talrotro.Rtd.Framework.RtdException.RefererObjectDisposed">
        /// The data provider is stop.
        /// </exception>
        int TopicId { get; }
        /// <summary>
        /// Gets the data of the current item.
        /// </summary>
        /// <value>The data.</value>
        /// <exception cref="Talrotro.Rtd.Framework.RtdException.RefererObjectDisposed">
        /// The data provider is stop.
        /// </exception>
        object Data { get; }
    }
}
