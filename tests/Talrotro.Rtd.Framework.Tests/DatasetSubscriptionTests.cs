/*
 * Checks that a dataset subscription reads its first two strings as security and field, takes
 * known options in any case, and passes other Name=Value strings on as overrides. It also checks
 * that each missing or bad argument raises its own error.
 */
using System;
using System.Collections.Generic;
using Talrotro.Rtd.Framework.Subscription;
using Xunit;

namespace Talrotro.Rtd.Framework.Tests
{
    public class DatasetSubscriptionTests
    {
        [Fact]
        public void ReadsSecurityFieldOptionsAndOverrides()
        {
            // The key "invertedlayout" matches InvertedLayout ignoring case; END_DT is no option,
            // so it ends up in OverrideFieldValues.
            var dataset = new DatasetSubscription(new StringArray("SPX Index", "INDX_MEMBERS", "invertedlayout=TRUE", "Aggregate=false", "END_DT=20201231"));

            Assert.Equal("SPX Index", dataset.Security);
            Assert.Equal("INDX_MEMBERS", dataset.Field);
            Assert.True(dataset.InvertedLayout);
            Assert.False(dataset.Aggregate);
            Assert.Equal(new[] { new KeyValuePair<string, object>("END_DT", "20201231") }, dataset.OverrideFieldValues);
        }

        /// <summary>
        /// Aggregate takes a bool, and bool.TryParse rejects "1".
        /// </summary>
        [Theory]
        [InlineData(typeof(RtdException.InvalidSecurity))]
        [InlineData(typeof(RtdException.InvalidField), "SPX Index")]
        [InlineData(typeof(RtdException.InvalidParameter), "SPX Index", "INDX_MEMBERS", "Aggregate=1")]
        public void MissingStringOrInvalidOptionGivesItsError(Type error, params string[] args)
        {
            Assert.IsType(error, Record.Exception(() => new DatasetSubscription(new StringArray(args))));
        }
    }
}
