namespace Talrotro.Rtd.Framework
{
    /// <summary>
    /// Defines an interface for receiving topic new data event.
    /// </summary>
    public interface ITopicAsyncEvent
    {
        /// <summary>
        /// Called by data provider when new data arrives.
        /// </summary>
        /// <param name="topicId">The topic id.</param>
        /// <param name="data">The new data. Usually a <see cref="Talrotro.Util.Report.IReportData"/></param>
        /// <exception cref="Talrotro.Rtd.Framework.RtdException.TalrotroAPIError">
        /// Something is wrong with the Talrotro API.</exception>
        void OnDataTick(int topicId, object data);
    }
}
