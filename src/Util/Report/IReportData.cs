namespace Talrotro.Util.Report
{
    /// <summary>
    /// Represents the data of a report update.
    /// </summary>
    public interface IReportData
    {
    }
}
