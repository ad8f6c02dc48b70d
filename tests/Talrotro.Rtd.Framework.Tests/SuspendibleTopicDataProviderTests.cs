/*
 * Drives a suspendible provider that wraps a recording provider and checks which ticks reach the
 * spreadsheet. A "#suspend" subscription with "1" or "0" switches suspension; the state is written
 * to the suspended setting and shared by providers of the same group. Held ticks and held
 * subscriptions are released on resume.
 */
using System.Linq;
using Xunit;

namespace Talrotro.Rtd.Framework.Tests
{
    // The providers of all instances share one static registry: each test has its own group cookie and stops its providers.
    public class SuspendibleTopicDataProviderTests
    {
        readonly ProviderRecorder _underlying = new ProviderRecorder();
        readonly TickRecorder _excel = new TickRecorder();

        /// <summary>
        /// Tick values as delivered, in order, without their topic ids.
        /// </summary>
        object[] Delivered()
        {
            return _excel.Ticks.Select(tick => tick.Value).ToArray();
        }

        [Fact]
        public void SuspendHoldsTheNewestValidTickAndResumeDeliversIt()
        {
            var suspendedSetting = new BoolSetting(false);
            // The suspend command goes through the controller to the suspendible provider as
            // default and never reaches the underlying recorder, as the final call list shows.
            var controller = new TopicDataController(new SuspendibleTopicDataProvider(_underlying, "job", suspendedSetting, new BoolSetting(true)), "#requested");
            controller.StartProvider(_excel);
            controller.Subscribe(1, new StringArray("IBM US Equity", "PX_LAST"), false);
            _underlying.TopicEvent.OnDataTick(1, 10.0);

            Assert.Equal(true, controller.Subscribe(9, new StringArray("#suspend", "1"), false));
            Assert.True(suspendedSetting.Value);
            // While suspended, 11.0 is held, and the not-available message after it does not
            // replace it, so resume delivers 11.0.
            _underlying.TopicEvent.OnDataTick(1, 11.0);
            _underlying.TopicEvent.OnDataTick(1, RtdException.NaNotAvailableMsg);
            Assert.Equal(new object[] { 10.0 }, Delivered());

            Assert.Equal(false, controller.Subscribe(9, new StringArray("#suspend", "0"), false));
            Assert.False(suspendedSetting.Value);
            Assert.Equal(new object[] { 10.0, 11.0 }, Delivered());
            controller.StopProvider();
            Assert.Equal(new[] { "Start", "Subscribe 1 [IBM US Equity,PX_LAST] False", "Stop" }, _underlying.Calls);
        }

        [Fact]
        public void WithoutRefreshResubscribeKeepExistingSubscriptionsWaitAndTheirFirstTickIsDropped()
        {
            // With the last setting false, a subscription that keeps its existing value drops its
            // first tick; here that tick is the not-available message, so only 5.0 arrives.
            var provider = new SuspendibleTopicDataProvider(_underlying, "keep", new BoolSetting(false), new BoolSetting(false));
            provider.StartProvider(_excel);
            provider.Subscribe(1, new StringArray("IBM US Equity"), true);
            _underlying.TopicEvent.OnDataTick(1, RtdException.NaNotAvailableMsg);
            _underlying.TopicEvent.OnDataTick(1, 5.0);

            provider.Subscribe(9, new StringArray("#suspend", "1"), false);
            // A subscription made while suspended returns null and is held; on resume it reaches
            // the underlying provider with keepExistingValue false.
            Assert.Null(provider.Subscribe(2, new StringArray("MSFT US Equity"), true));
            Assert.Equal(new[] { "Start", "Subscribe 1 [IBM US Equity] True" }, _underlying.Calls);

            provider.Subscribe(9, new StringArray("#suspend", "0"), false);
            provider.StopProvider();
            Assert.Equal("Subscribe 2 [MSFT US Equity] False", _underlying.Calls[2]);
            Assert.Equal(new object[] { 5.0 }, Delivered());
        }

        [Fact]
        public void TopicWithoutValueTicksThroughWhileSuspended()
        {
            var provider = new SuspendibleTopicDataProvider(_underlying, "first", new BoolSetting(true), new BoolSetting(true));
            provider.StartProvider(_excel);
            provider.Subscribe(1, new StringArray("IBM US Equity"), false);
            // The topic has no valid value yet, so the not-available message and 7.0 pass through
            // while suspended; 8.0 is held until Suspended is cleared.
            _underlying.TopicEvent.OnDataTick(1, RtdException.NaNotAvailableMsg);
            _underlying.TopicEvent.OnDataTick(1, 7.0);
            _underlying.TopicEvent.OnDataTick(1, 8.0);
            Assert.Equal(new object[] { RtdException.NaNotAvailableMsg, 7.0 }, Delivered());

            provider.Suspended = false;
            provider.StopProvider();
            Assert.Equal(new object[] { RtdException.NaNotAvailableMsg, 7.0, 8.0 }, Delivered());
        }

        [Fact]
        public void SuspendReachesOnlyProvidersOfTheSameGroup()
        {
            // Groups are matched by name: first and second are both "A" and other is "B"; first
            // starts suspended from its setting.
            var first = new SuspendibleTopicDataProvider(_underlying, "A", new BoolSetting(true), new BoolSetting(true));
            var second = new SuspendibleTopicDataProvider(new ProviderRecorder(), "A", new BoolSetting(false), new BoolSetting(true));
            var other = new SuspendibleTopicDataProvider(new ProviderRecorder(), "B", new BoolSetting(false), new BoolSetting(true));
            Assert.True(first.Suspended);
            foreach (var provider in new[] { first, second, other })
                provider.StartProvider(_excel);

            // A command sent through second also changes first, since they share a group.
            second.Subscribe(9, new StringArray("#suspend", "0"), false);
            Assert.False(first.Suspended);
            second.Subscribe(9, new StringArray("#suspend", "1"), false);
            Assert.True(first.Suspended);
            Assert.True(second.Suspended);
            Assert.False(other.Suspended);
            foreach (var provider in new[] { first, second, other })
                provider.StopProvider();
        }
    }
}
