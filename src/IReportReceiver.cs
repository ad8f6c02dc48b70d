using Talrotro.Util.Report;
using Talrotro.Util;

namespace Talrotro.Rtd.Framework
{
    /// <summary>
    /// Defines an interface for receiving and handling report updates.
    /// </summary>
    public interface IReportReceiver
    {
        /// <summary>
        /// Called when receive a report update.
        /// </summary>
        /// <param name="data">The new data of report</param>
        /// <param name="state">The user specific state associated with the report.</param>
        void OnReportData(IReportData data, object state);
        /// <summary>
        /// Called when get report error
        /// </summary>
        /// <param name="error">The report error.</param>
        /// <param name="state">The user specific state associated with the report.</param>
        void OnReportError(RtdException error, object state);
    }
}
