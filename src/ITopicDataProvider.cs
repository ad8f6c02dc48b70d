using Talrotro.Util.Collections;

namespace Talrotro.Rtd.Framework
{
    /// <summary>
    /// Defines an interface for interacting with Talrotro data provider.
    /// </summary>
    public interface ITopicDataProvider
    {
        /// <summary>
        /// Starts the data provider
        /// </summary>
        /// <param name="topicEvent">The communication object for data provider to send back new data.</param>
        /// <exception cref="Talrotro.Rtd.Framework.RtdException.RefererObjectDisposed">
        /// The data provider has started</exception>
        /// <exception cref="Talrotro.Rtd.Framework.RtdException.TalrotroAPIError">
        /// Something is wrong with the Talrotro API.</exception>
        void StartProvider(ITopicAsyncEvent topicEvent);
        /// <summary>
        /// Subscribes the specified topic.
        /// </summary>
        /// <param name="topicId">The topic id.</param>
        /// <param name="args">The arguments.</param>
        /// <exception cref="Talrotro.Rtd.Framework.RtdException.TopicExists">
        /// Topic already exists.
        /// </exception>
        /// <exception cref="Talrotro.Rtd.Framework.RtdException.RefererObjectDisposed">
        /// The data provider has not started.
        /// </exception>
        /// <exception cref="Talrotro.Rtd.Framework.RtdException.ParametersMissing">
        /// Missing parameter.
        /// </exception>
        /// <exception cref="Talrotro.Rtd.Framework.RtdException.InvalidParameter">
        /// Invalid parameter
        /// </exception>
        /// <exception cref="Talrotro.Rtd.Framework.RtdException.TalrotroAPIError">
        /// Something is wrong with the Talrotro API.</exception>
        /// <exception cref="Talrotro.Rtd.Framework.RtdException.SecurityError">
        /// Invalid security name.
        /// </exception>
        /// <exception cref="Talrotro.Rtd.Framework.RtdException.FieldError">
        /// Invalid field name.
        /// </exception>
        /// <exception cref="Talrotro.Rtd.Framework.RtdException.FieldNotApplicable">
        /// Invalid secturity field pairs.
        /// </exception>
        object Subscribe(int topicId, IStringList args, bool keepExistingValue);
        /// <summary>
        /// Refreshes subscribed topics.
        /// </summary>
        /// <param name="topicIdList">The topic id list.</param>
        /// <exception cref="Talrotro.Rtd.Framework.RtdException.RefererObjectDisposed">
        /// The data provider has not started.
        /// </exception>
        void Refresh(params int[] topicIdList);
        /// <summary>
        /// Disconnect a subscribed topic.
        /// </summary>
        /// <param name="topicId">The topic id.</param>
        /// <exception cref="Talrotro.Rtd.Framework.RtdException.RefererObjectDisposed">
        /// The data provider has not started.
        /// </exception>
        void Disconnect(int topicId);
        /// <summary>
        /// Stops the data provider.
        /// </summary>
        /// <exception cref="Talrotro.Rtd.Framework.RtdException.RefererObjectDisposed">
        /// The data provider has already stopped.
        /// </exception>
        void StopProvider();
    }
}
