/*
 * Registers the optional arguments of history functions, with their standard names and value
 * types, in FunctionMetadata's list. A typed key is matched to the first registered name that
 * equals it, ignoring case.
 */
using Talrotro.Rtd.Framework.Subscription;
using Talrotro.Util;

namespace Talrotro.OfficeTools.Function.Metadata
{
    /// <summary>
    /// The optional arguments of the functions that request a security's history.
    /// </summary>
    public class FunctionMetadataHistory : FunctionMetadata
    {
        public FunctionMetadataHistory()
        {
            AddOption("BarType", typeof(AspectBarType));
            // An int value is parsed with the invariant culture and written back, so "+007"
            // becomes "7".
            AddOption("AspectTimeBarSize", typeof(int));
            AddOption("ReverseChronological", typeof(bool));
            AddOption("Periodicity", typeof(PeriodicityType));
            AddOption("Currencies", typeof(string));
            AddOption("QuoteGPA", typeof(bool));
            AddOption("DisplayAsYield", typeof(bool));
            AddOption("ShowDates", typeof(bool));
            AddOption("InvertedLayout", typeof(bool));
            AddOption("MaxPoints", typeof(int));
            AddOption("DateFormat", typeof(DateFormat));
            AddOption("DisplayNonTradingDays", typeof(NonTradingDaysDisplay));
            // Enum member names are tried first, ignoring case; any other text then passes as
            // typed through the string type, so this option never throws
            // FunctionMetadataException.
            AddOption("NonTradingDayValue", typeof(NonTradingDaysValue), typeof(string));   // a fill value other than the members
        }
    }
}
