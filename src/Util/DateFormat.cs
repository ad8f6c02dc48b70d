using System;

namespace Talrotro.Util
{
    /// <summary>
    /// Represents the formats in which dates are included in a result.
    /// </summary>
    [Flags]
    public enum DateFormat
    {
        /// <summary>
        /// Dates as Microsoft date serial numbers.
        /// </summary>
        MicrosoftDateSerial = 1,
        /// <summary>
        /// Dates as the names of their periods.
        /// </summary>
        PeriodicDate = 2
    }
}
