/*
 * Parses the argument list of a historical-data request into settings that history providers read.
 * The constructor pads the list to four entries and wraps it with a packet assembler. It then
 * checks the four required arguments and splits the field list. Next it reads options from the
 * fifth argument on through the shared metadata recognizer. Intraday requests then map every field
 * to an aspect field. After construction the object mainly holds settings, and its setters let
 * callers adjust the parsed values.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Talrotro.Util;
using Talrotro.Util.Collections;
using Talrotro.OfficeTools.Function.Metadata;

namespace Talrotro.Rtd.Framework.Subscription
{
    /// <summary>
    /// Handles the Excel Subscription String for any function which retrieves historical data for a security.
    /// </summary>
    public class HistorySubscription : SubscriptionBase
    {
        /// <summary>
        /// Regex for a header such as {#3}, capturing the digits; it is handed to the packet
        /// assembler together with start index 1.
        /// </summary>
        internal const string PACKET_HEADER = @"{#(\d+)}";
        /// <summary>
        /// Stands in for absent required arguments in the padded list; the checks below compare the
        /// first four entries against it to choose which exception to throw.
        /// </summary>
        const string MISSING_VAL = "#MISSING#";

        //
        // Required Fields
        //
        string _startDateString;
        string _endDateString;

        //
        // Optional Fields
        //
        bool _intraday;
        AspectBarType _aspectBarType;
        int _aspectTimeBarSize = 1;
        List<AspectFieldName> _aspectFields = new List<AspectFieldName>();
        /// <summary>
        /// Null means the option was not given; the calendar-periodicity defaults in
        /// ParseOptionalArguments fill only these null values.
        /// </summary>
        PeriodicityType? _periodicity;
        NonTradingDaysDisplay? _displayNonTradingDays;
        NonTradingDaysValue? _nonTradingDayValue;
        /// <summary>
        /// Defaults to the #N/A N/A text; a NonTradingDayValue option that is not an enum name
        /// replaces it.
        /// </summary>
        object _nullValue = RtdException.NaNotAvailableMsg;
        bool _reverseChronological;
        bool _quoteGPA;
        bool _displayAsYield = true;
        bool _showDates;
        bool _invertedLayout;
        int? _maxPoints;
        DateFormat _dateFormat = DateFormat.MicrosoftDateSerial;
        IReportReceiver _reportReceiver;
        List<string> _currencies = new List<string>();

        #region Members

        public HistorySubscription(IStringList args) : this(args, null) { }

        public HistorySubscription(IStringList args, object state) : this(args, state, null) { }

        public HistorySubscription(IStringList args, object state, IReportReceiver reportReceiver)
        {
            State = state;
            ReportReceiver = reportReceiver;

            //
            // Handle missing mandatory parameters
            //
            args = new StringListSafe(args, 4, MISSING_VAL);
            args = new StringListPacketAssembler(args, 1, PACKET_HEADER);
            // The checks run in argument order, so a request with only security and field gets
            // StartDate, not EndDate.
            if (args[0] == MISSING_VAL)     throw new RtdException.InvalidSecurity(null);
            if (args[1] == MISSING_VAL)     throw new RtdException.InvalidField(null);
            if (args[2] == MISSING_VAL)     throw new RtdException.StartDate(null);
            if (args[3] == MISSING_VAL)     throw new RtdException.EndDate(null);

            Security = args[0];
            // The field argument is split with comma, semicolon and newline as separators, so one
            // argument can carry several fields.
            Fields.AddRange(new StringSplitter(args[1], ',', ';', '\n').Data);
            _startDateString = args[2];
            _endDateString = args[3];

            // Dates are shown by default only when the start and end strings differ; equal strings
            // ask for one point. The ShowDates option parsed next can override this either way.
            _showDates = (_startDateString != _endDateString);      // effectively dates were explicitly specified

            // Aspect fields are extracted only after every option is read, because either BarType
            // or AspectTimeBarSize can switch on intraday mode.
            ParseOptionalArguments(new StringListSubset(args, 4));      // Optional Arguments
            if (_intraday)
                ExtractAspectFields();
        }

        public string StartDateString { get { return _startDateString; } set{ _startDateString = value; } }
        public string EndDateString { get { return _endDateString; } set { _endDateString = value; } }
        public Boolean Intraday { get { return _intraday; } }

        public AspectBarType AspectBarType { get { return _aspectBarType; } set { _aspectBarType = value; } }
        public Int32 AspectTimeBarSize { get { return _aspectTimeBarSize; } set { _aspectTimeBarSize = value; } }
        public virtual List<AspectFieldName> AspectFields { get { return _aspectFields; } }

        public PeriodicityType? Periodicity { get { return _periodicity; } set { _periodicity = value; } }
        public NonTradingDaysDisplay? DisplayNonTradingDays { get { return _displayNonTradingDays; } set { _displayNonTradingDays = value; } }
        public NonTradingDaysValue? NonTradingDayValue { get { return _nonTradingDayValue; } set { _nonTradingDayValue = value; } }

        public Object NullValue{ get{ return _nullValue; } set{ _nullValue = value; } }
        public Boolean ReverseChronological { get { return _reverseChronological; } set { _reverseChronological = value; } }
        public Boolean QuoteGPA { get { return _quoteGPA; } set { _quoteGPA = value; } }
        public Boolean DisplayAsYield { get { return _displayAsYield; } set { _displayAsYield = value; } }
        public Boolean ShowDates { get { return _showDates; } set { _showDates = value; } }
        public Boolean InvertedLayout { get { return _invertedLayout; } set { _invertedLayout = value; } }
        /// <summary>
        /// The comparison is false for null as well, so unset, zero and negative values all read as
        /// null. For example, a set value of 0 reads as null, while 500 reads as 500.
        /// </summary>
        public Int32? MaxPoints { get { return _maxPoints > 0 ? _maxPoints : null; } set { _maxPoints = value; } }

        /// <summary>
        /// Get a value indicating whether inclusion of dates in the result is requested.
        /// </summary>
        public DateFormat DateFormat { get { return _dateFormat; } set { _dateFormat = value; } }
        /// <summary>
        /// DateFormat is tested as flags: a date column needs the MicrosoftDateSerial bit and
        /// ShowDates. The default format has that bit, so differing start and end strings give a
        /// date column.
        /// </summary>
        public bool HasDateColumn { get { return (this.DateFormat & DateFormat.MicrosoftDateSerial) != 0 && ShowDates; } }
        public bool HasPeriodicDateColumn { get { return (this.DateFormat & DateFormat.PeriodicDate) != 0 && ShowDates; } }

        public List<string> Currencies { get { return _currencies; } }

       	public IReportReceiver ReportReceiver
        {
            get { return _reportReceiver; }
            set  { _reportReceiver = value; }
        }
        #endregion

        #region functional Helpers
        static readonly OptionRecognizerMetadata _optionRecognizer = new OptionRecognizerMetadata(new FunctionMetadataHistory());
		private void ParseOptionalArguments(IStringList args)
		{
			foreach (var option in ParseOptionalArgs(args, _optionRecognizer)) {
				switch(option.Key) {
                    // Parse failures from Enum.Parse or int.Parse are not caught here. Setting
                    // either bar option makes the constructor demand that every field maps to an
                    // aspect field.
                    case "BarType":  _aspectBarType = (AspectBarType)Enum.Parse(typeof(AspectBarType), option.Value);  _intraday = true;              break;
                    case "AspectTimeBarSize":  _aspectTimeBarSize = int.Parse(option.Value);  _intraday = true;              break;
                    case "ReverseChronological":  _reverseChronological = bool.Parse(option.Value);                          break;
                    case "Periodicity":  _periodicity = (PeriodicityType)Enum.Parse(typeof(PeriodicityType), option.Value); break;
                    // Each occurrence of the option appends one entry, so currencies accumulate.
                    case "Currencies":  _currencies.Add(option.Value);                                           break;
                    case "QuoteGPA":  _quoteGPA = bool.Parse(option.Value);                                              break;
                    case "DisplayAsYield":  _displayAsYield = bool.Parse(option.Value);                                          break;
                    case "ShowDates":  _showDates = bool.Parse(option.Value);                                              break;
                    case "InvertedLayout": _invertedLayout = bool.Parse(option.Value); break;
                    case "MaxPoints":  _maxPoints = Int32.Parse(option.Value);                                              break;
                    case "DateFormat":  _dateFormat = (DateFormat)Enum.Parse(typeof(DateFormat), option.Value); break;
                    case "DisplayNonTradingDays":  _displayNonTradingDays = (NonTradingDaysDisplay)Enum.Parse(typeof(NonTradingDaysDisplay), option.Value); break;
                    // Known enum names set the value directly. Any other text becomes a custom
                    // placeholder: the mode turns to ShowNoNumber and the text becomes NullValue,
                    // with {blank} meaning an empty string. For example, "0" is no enum name, so
                    // it gives ShowNoNumber with NullValue "0".
                    case "NonTradingDayValue":
                        if (Enum.IsDefined(typeof(NonTradingDaysValue), option.Value))
                        {
                            _nonTradingDayValue = (NonTradingDaysValue)Enum.Parse(typeof(NonTradingDaysValue), option.Value);
                        }
                        else
                        {
                            _nonTradingDayValue = NonTradingDaysValue.ShowNoNumber;
                            _nullValue = (option.Value == "{blank}") ? "" : option.Value;
                        }
                        break;
                    
                    // Keys this switch does not name only trip a debug assertion and are otherwise
                    // ignored.
                    default: System.Diagnostics.Debug.Assert(false); break;
				}
			}

            // Special Cases
            if (IsCalendarPeriodicity(Periodicity) && !DisplayNonTradingDays.HasValue)
            {
                DisplayNonTradingDays = NonTradingDaysDisplay.AllCalendar;
                if (!NonTradingDayValue.HasValue)
                    NonTradingDayValue = NonTradingDaysValue.ShowNoNumber;
            }
        }

        /// <summary>
        /// Maps each field, in order, to an aspect field by case-insensitive substring match. Tests
        /// run high, low, open, volume, ticks, then last price, and the first hit wins, so
        /// "OPEN_HIGH" becomes High. A field matching none aborts the subscription with
        /// InvalidField.
        /// </summary>
        private void ExtractAspectFields()
        {
            // Data fields
            foreach (string field in Fields)
            {
                if (Regex.IsMatch(field, @"high", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                    AspectFields.Add(AspectFieldName.High);
                else if (Regex.IsMatch(field, @"low", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                    AspectFields.Add(AspectFieldName.Low);
                else if (Regex.IsMatch(field, @"open", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                    AspectFields.Add(AspectFieldName.Open);
                else if (Regex.IsMatch(field, @"volume", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                    AspectFields.Add(AspectFieldName.Volume);
                else if (Regex.IsMatch(field, @"number[_ ]ticks", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                    AspectFields.Add(AspectFieldName.NumberOfTicks);
                else if (Regex.IsMatch(field, @"last[_ ]price", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                    AspectFields.Add(AspectFieldName.LastPrice);
                else
                    throw new RtdException.InvalidField(null);
            }
        }

        /// <summary>
        /// True only for the six quarterly, semiannual and annual periodicities; null gives false.
        /// </summary>
        private static bool IsCalendarPeriodicity(PeriodicityType? periodicity)
        {
            if (periodicity.HasValue)
                return ((periodicity == PeriodicityType.CalendarQuaterly)
                        || (periodicity == PeriodicityType.CalendarSemiAnnually)
                        || (periodicity == PeriodicityType.CalendarAnnual)
                        || (periodicity == PeriodicityType.FiscalQuaterly)
                        || (periodicity == PeriodicityType.FiscalSemiAnnually)
                        || (periodicity == PeriodicityType.FiscalAnnual));
            else
                return false;
        }
        #endregion
    }
}
