namespace Talrotro.Rtd.Framework
{
    /// <summary>
    /// Defines an interface for interacting with a receiver of topic data. Normally, an asynchronous event emitter like a timer.
    /// </summary>
    public interface ITopicDataReceiver:ITopicAsyncEvent
    {
        /// <summary>
        /// Starts the data receiver.
        /// </summary>
        /// <param name="updateEvent">The communication object for data receiver to send back topic update notification.</param>
        /// <exception cref="Talrotro.Rtd.Framework.RtdException.RefererObjectDisposed">
        /// The data receiver has been started.
        /// </exception>
        void StartReceiver(ITopicUpdateEvent updateEvent);
        /// <summary>
        /// Pops the pending updated topic data.
        /// </summary>
        /// <exception cref="Talrotro.Rtd.Framework.RtdException.RefererObjectDisposed">
        /// The data receiver is stop.
        /// </exception>
        ITopicDataIterator PopPendingData();
        /// <summary>
        /// Stops the data receiver.
        /// </summary>
        /// <exception cref="Talrotro.Rtd.Framework.RtdException.RefererObjectDisposed">
        /// The data receiver has been stopped.
        /// </exception>
        void StopReceiver();
    }
    /// <summary>
    /// An interface define how to notify topic update.
    /// </summary>
    public interface ITopicUpdateEvent
    {
        /// <summary>
        /// Called by data receiver when some topic data has been updated.
        /// </summary>
        void UpdateNotify();
    }
}
