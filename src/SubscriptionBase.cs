using System;
using System.Collections.Generic;
using Talrotro.Util.Collections;

namespace Talrotro.Rtd.Framework.Subscription
{
    /// <summary>
    /// Base class for subscription.
    /// </summary>
    public abstract class SubscriptionBase
    {
        private int? _topicID = null;

        /// <summary>
        /// Gets or sets the TopicID of subscription. Null if is not subscribed.
        /// </summary>
        public virtual int? TopicID
        {
            get { return _topicID; }
            set { _topicID = value; }
        }

        private string _security = null;

        /// <summary>
        /// Gets or sets the security. Null if is not subscribed.
        /// </summary>
        public virtual string Security
        {
            get { return _security; }
            set { _security = value; }
        }

        private object _state;

        /// <summary>
        /// Gets or sets an user object of this subscription to save user specific data.
        /// </summary>
        public virtual object State
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// The same list instance is always returned, so callers fill it in place and it starts
        /// empty rather than null.
        /// </summary>
        private List<string> _fields = new List<string>();

        /// <summary>
        /// Gets the field list to determine which field to request.
        /// </summary>
        /// <value>The field list.</value>
        public virtual List<string> Fields
        {
            get { return _fields; }
        }

        /// <summary>
        /// The same list instance is always returned, so callers fill it in place and it starts
        /// empty rather than null.
        /// </summary>
        private List<KeyValuePair<string, object>> _overrideFieldValues = new List<KeyValuePair<string, object>>();

        /// <summary>
        /// Gets the overrides field values.
        /// </summary>
        public virtual List<KeyValuePair<string, object>> OverrideFieldValues
        {
            get { return _overrideFieldValues; }
        }

        /// <summary>
        /// Because this is an iterator, nothing runs until the caller enumerates the result. That
        /// includes the null/empty check, the recognizer calls and the additions to
        /// OverrideFieldValues. Enumerating twice appends every override twice, and never
        /// enumerating adds none.
        /// </summary>
        protected IEnumerable<KeyValuePair<string, string>> ParseOptionalArgs(IStringList optionalArgs, IOptionRecognizer optionRecognizer)
        {
            // A null or empty list yields an empty sequence and leaves OverrideFieldValues
            // unchanged.
            if (optionalArgs == null || optionalArgs.Count == 0) yield break;

            var reader = new KeyValueReaderTrim(new NamedParamsReader(optionalArgs));
            string key = null, value = null;
            while (reader.MoveNext())
            {
                // C# does not allow a yield return inside a try block that has a catch clause, so
                // the recognizer's verdict is carried out of the try in this local.
                bool isOption;
                // Any exception from reading the pair or from the recognizer surfaces as
                // InvalidParameter wrapping the original, so callers see a single exception type
                // for bad arguments.
                try
                {
                    key = reader.Current.Key;
                    value = reader.Current.Value;
                    // A pair with an empty key or value is dropped silently. It is never shown to
                    // the recognizer, yielded as an option, or stored as an override.
                    if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(value))
                    {
                        continue;
                    }
                    // The recognizer may rewrite key and value through ref, and the rewritten
                    // forms are what get yielded or stored below.
                    isOption = optionRecognizer.Recongnize(ref key, ref value);
                }
                catch (Exception ex)
                {
                    throw new RtdException.InvalidParameter(ex);
                }
                if (isOption)
                {
                    yield return new KeyValuePair<string, string>(key, value);
                }
                else
                {
                    // Non-option pairs are kept in argument order with string values. Repeated
                    // keys are not merged, so the same key can appear more than once.
                    OverrideFieldValues.Add(new KeyValuePair<string, object>(key, value));
                }
            }
        }
    }

    /// <summary>
    /// Represents the non-trading days options.
    /// </summary>
    public enum NonTradingDaysValue
    {
        /// <summary>
        /// Return the actual date with Last Price field then set Set Previous Pricing field to Yes. Other fields will return no data.
        /// </summary>
        TalrotroHandles,
        /// <summary>
        /// Set the Fill With value to previous day's close.
        /// </summary>
        PreviousDay,
        /// <summary>
        /// Return no data.
        /// </summary>
        ShowNoNumber
    }

    /// <summary>
    /// Represents the non-trading days options.
    /// </summary>
    public enum NonTradingDaysDisplay
    {
        /// <summary>
        /// Non-trading days have no values.
        /// </summary>
        Omit,
        /// <summary>
        /// Include only trading days with complete data.
        /// </summary>
        Week,
        /// <summary>
        /// Show all non-trading days.
        /// </summary>
        AllCalendar
    }

    /// <summary>
    /// Security data name
    /// </summary>
    public enum AspectFieldName
    {
        High,
        Low,
        Volume,
        NumberOfTicks,
        LastPrice,
        Open
    }

    /// <summary>
    /// Decides which to include.
    /// </summary>
    public enum AspectBarType
    {
        Trade,
        Ask,
        Bid
    }

    /// <summary>
    /// Represents the interval options.
    /// </summary>
    public enum PeriodicityType
    {
        /// <summary>
        /// Default mode, decided by server side
        /// </summary>
        Default,
        //legacy
        /// <summary>
        /// Only one value for one day. When two ticks are actually in the same day, the values will be combined.
        /// </summary>
        LegacyDaily,
        /// <summary>
        /// Only one value for half a year.
        /// </summary>
        LegacySemiAnnually,
        /// <summary>
        /// Only one value for one week.
        /// </summary>
        LegacyWeekly,
        /// <summary>
        /// Only one value for one month.
        /// </summary>
        LegacyMonthly,
        /// <summary>
        /// Only one value for one quarter.
        /// </summary>
        LegacyQuarterly,
        /// <summary>
        /// Only one value for one year.
        /// </summary>
        LegacyAnnually,
        //actual
        /// <summary>
        /// If more than one values in a day. Use them all.
        /// </summary>
        ActualDaily,
        /// <summary>
        /// If more than one values in a half a year. Use them all.
        /// </summary>
        ActualSemiAnnually,
        /// <summary>
        /// If more than one values in a week. Use them all.
        /// </summary>
        ActualWeekly,
        /// <summary>
        /// If more than one values in a month. Use them all.
        /// </summary>
        ActualMonthly,
        /// <summary>
        /// If more than one values in a quarter. Use them all.
        /// </summary>
        ActualQuaterly,
        /// <summary>
        /// If more than one values in a year. Use them all.
        /// </summary>
        ActualAnnual,
        //calendar
        /// <summary>
        /// Smooth the data values
        /// </summary>
        CalendarDaily,
        /// <summary>
        /// Smooth the data values
        /// </summary>
        CalendarSemiAnnually,
        /// <summary>
        /// Smooth the data values
        /// </summary>
        CalendarWeekly,
        /// <summary>
        /// Smooth the data values
        /// </summary>
        CalendarMonthly,
        /// <summary>
        /// Smooth the data values
        /// </summary>
        CalendarQuaterly,
        /// <summary>
        /// Smooth the data values
        /// </summary>
        CalendarAnnual,
        /// <summary>
        /// Smooth the data values
        /// </summary>
        FiscalSemiAnnually,
        /// <summary>
        /// Smooth the data values
        /// </summary>
        FiscalQuaterly,
        /// <summary>
        /// Smooth the data values
        /// </summary>
        FiscalAnnual
    }
}
