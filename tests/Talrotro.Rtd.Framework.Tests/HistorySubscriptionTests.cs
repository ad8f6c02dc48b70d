/*
 * Checks how a history subscription reads security, fields, start date and end date, in that
 * order, then Name=Value strings that are either options or field overrides. Cases cover the error
 * for each missing argument, option values rejected by type, list splitting and trimming, intraday
 * bar fields, and defaults that depend on periodicity.
 */
using System;
using System.Collections.Generic;
using Talrotro.Rtd.Framework.Subscription;
using Xunit;

namespace Talrotro.Rtd.Framework.Tests
{
    public class HistorySubscriptionTests
    {
        static HistorySubscription Request(params string[] args)
        {
            return new HistorySubscription(new StringArray(args));
        }

        [Fact]
        public void ReadsSecurityFieldsDatesOptionsAndOverrides()
        {
            // The "{#2}" header joins "PX_LAST,PX_OP" and "EN" into "PX_LAST,PX_OPEN", so the
            // dates come from the next two strings; "actualweekly" matches its member ignoring
            // case.
            var history = Request("IBM US Equity", "{#2}PX_LAST,PX_OP", "EN", "20200101", "20201231",
                "periodicity=actualweekly", "reversechronological=TRUE", "PX_BID=101.5");

            Assert.Equal("IBM US Equity", history.Security);
            Assert.Equal(new[] { "PX_LAST", "PX_OPEN" }, history.Fields);
            Assert.Equal("20200101", history.StartDateString);
            Assert.Equal("20201231", history.EndDateString);
            Assert.Equal(PeriodicityType.ActualWeekly, history.Periodicity);
            Assert.True(history.ReverseChronological);
            Assert.Equal(new[] { new KeyValuePair<string, object>("PX_BID", "101.5") }, history.OverrideFieldValues);
            Assert.True(history.HasDateColumn);
            Assert.False(history.HasPeriodicDateColumn);
            Assert.False(history.Intraday);
        }

        [Theory]
        [InlineData(typeof(RtdException.InvalidSecurity))]
        [InlineData(typeof(RtdException.InvalidField), "IBM US Equity")]
        [InlineData(typeof(RtdException.InvalidField), "IBM US Equity", "", "20200101", "20201231")]
        [InlineData(typeof(RtdException.StartDate), "IBM US Equity", "PX_LAST")]
        [InlineData(typeof(RtdException.EndDate), "IBM US Equity", "PX_LAST", "20200101")]
        [InlineData(typeof(RtdException.EndDate), "IBM US Equity", "{#2}PX_LAST,", "PX_OPEN", "20200101")]
        public void MissingMandatoryArgumentGivesItsError(Type error, params string[] args)
        {
            Assert.IsType(error, Record.Exception(() => Request(args)));
        }

        /// <summary>
        /// Each value fails its option's type: not a number, not a boolean, not a member name.
        /// BarType=1 shows that a number is not taken in place of a member name.
        /// </summary>
        [Theory]
        [InlineData("maxpoints=many")]
        [InlineData("ShowDates=maybe")]
        [InlineData("Periodicity=Hourly")]
        [InlineData("BarType=1")]
        public void OptionValueItsOptionDoesNotTakeIsInvalidParameter(string option)
        {
            var error = Assert.IsType<RtdException.InvalidParameter>(Record.Exception(() => Request("IBM US Equity", "PX_LAST", "20200101", "20201231", option)));
            Assert.Equal(RtdException.NaInvalidParameterMsg, error.Message);
        }

        [Fact]
        public void ListsSplitAndArgumentsAreTrimmedWithEmptyOnesSkipped()
        {
            // Fields split at commas and semicolons and are trimmed, which also drops the line
            // break. Option keys and values are trimmed. "PX_ASK=", "=5" and "junk" add no
            // override, and a repeated Currencies option adds to the list.
            var history = Request("IBM US Equity", "PX_LAST, PX_OPEN;\nPX_HIGH", "20200101", "20200101",
                " MaxPoints = 20 ", "PX_ASK=", "=5", "junk", "currencies=USD", "Currencies=EUR", "dateformat=PERIODICDATE");

            Assert.Equal(new[] { "PX_LAST", "PX_OPEN", "PX_HIGH" }, history.Fields);
            Assert.Equal(20, history.MaxPoints);
            Assert.Empty(history.OverrideFieldValues);
            Assert.Equal(new[] { "USD", "EUR" }, history.Currencies);
            Assert.False(history.ShowDates);
            Assert.False(history.HasPeriodicDateColumn);
            Assert.True(Request("IBM US Equity", "PX_LAST", "20200101", "20201231", "dateformat=PeriodicDate").HasPeriodicDateColumn);
        }

        [Fact]
        public void IntradayBarTypeMapsFieldsToAspects()
        {
            // Each field, in any case and with or without a PX_ prefix or a space, maps in order
            // to an aspect field name.
            var history = Request("IBM US Equity", "HIGH,Low,px_open,VOLUME,Number_Ticks,LAST PRICE", "2020-01-01 09:30", "2020-01-01 16:00", "bartype=bid", "aspecttimebarsize=5");

            Assert.True(history.Intraday);
            Assert.Equal(AspectBarType.Bid, history.AspectBarType);
            Assert.Equal(5, history.AspectTimeBarSize);
            Assert.Equal(new[] { AspectFieldName.High, AspectFieldName.Low, AspectFieldName.Open, AspectFieldName.Volume, AspectFieldName.NumberOfTicks, AspectFieldName.LastPrice }, history.AspectFields);
            // A field with no aspect counterpart, such as PX_BID, is an invalid field once a bar
            // type is given.
            Assert.IsType<RtdException.InvalidField>(Record.Exception(() => Request("IBM US Equity", "PX_BID", "20200101", "20200102", "BarType=Trade")));
        }

        [Fact]
        public void CalendarPeriodicityShowsAllCalendarDaysUnlessSaidOtherwise()
        {
            var calendar = Request("IBM US Equity", "PX_LAST", "20200101", "20201231", "Periodicity=CalendarAnnual");
            Assert.Equal(NonTradingDaysDisplay.AllCalendar, calendar.DisplayNonTradingDays);
            Assert.Equal(NonTradingDaysValue.ShowNoNumber, calendar.NonTradingDayValue);

            // A fiscal periodicity with an explicit display setting leaves NonTradingDayValue
            // unset.
            var fiscal = Request("IBM US Equity", "PX_LAST", "20200101", "20201231", "Periodicity=FiscalQuaterly", "DisplayNonTradingDays=week");
            Assert.Equal(NonTradingDaysDisplay.Week, fiscal.DisplayNonTradingDays);
            Assert.Null(fiscal.NonTradingDayValue);
        }

        /// <summary>
        /// A member name selects that member and fills gaps with the not-available message; other
        /// text selects ShowNoNumber, with "0" filling as itself and "{blank}" as an empty string.
        /// </summary>
        [Theory]
        [InlineData("nontradingdayvalue=previousday", NonTradingDaysValue.PreviousDay, RtdException.NaNotAvailableMsg)]
        [InlineData("NonTradingDayValue={blank}", NonTradingDaysValue.ShowNoNumber, "")]
        [InlineData("NonTradingDayValue=0", NonTradingDaysValue.ShowNoNumber, "0")]
        public void NonTradingDayValueIsAMemberOrAFillValue(string option, NonTradingDaysValue value, string nullValue)
        {
            var history = Request("IBM US Equity", "PX_LAST", "20200101", "20201231", option);
            Assert.Equal(value, history.NonTradingDayValue);
            Assert.Equal(nullValue, history.NullValue);
        }
    }
}
