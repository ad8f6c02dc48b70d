/*
 * Checks that a controller routes each subscription by its first string. An installed command gets
 * the remaining strings, and any other list goes whole to the default provider. Later refresh,
 * disconnect and stop calls go only to the provider that owns the topic.
 */
using Xunit;

namespace Talrotro.Rtd.Framework.Tests
{
    public class TopicDataControllerTests
    {
        readonly ProviderRecorder _default = new ProviderRecorder();
        readonly ProviderRecorder _command = new ProviderRecorder();
        readonly TickRecorder _excel = new TickRecorder();
        readonly TopicDataController _controller;

        public TopicDataControllerTests()
        {
            _controller = new TopicDataController(_default, "#requested");
            _controller.InstallDataProvider("#cmd", _command);
            _controller.StartProvider(_excel);
        }

        [Fact]
        public void RoutesSubscriptionsByCommandAndRelaysTicks()
        {
            // Topic 3's unknown command is not stripped, and a tick from the command provider
            // reaches the spreadsheet with its topic id unchanged.
            Assert.Equal("subscribed", _controller.Subscribe(1, new StringArray("#cmd", "a", "b"), false));
            _controller.Subscribe(2, new StringArray("IBM US Equity", "PX_LAST"), true);
            _controller.Subscribe(3, new StringArray("#unknown", "x"), false);
            _command.TopicEvent.OnDataTick(1, 42.0);

            Assert.Equal(new[] { "Start", "Subscribe 1 [a,b] False" }, _command.Calls);
            Assert.Equal(new[] { "Start", "Subscribe 2 [IBM US Equity,PX_LAST] True", "Subscribe 3 [#unknown,x] False" }, _default.Calls);
            Assert.Equal(1, _excel.Ticks[0].Key);
            Assert.Equal(42.0, _excel.Ticks[0].Value);
        }

        [Fact]
        public void RefreshDisconnectAndStopReachOnlyTheOwner()
        {
            _controller.Subscribe(1, new StringArray("#cmd"), false);
            _controller.Subscribe(2, new StringArray("IBM US Equity"), false);
            // Topic 99 was never subscribed, so only topic 1 is refreshed.
            _controller.Refresh(1, 99);
            _controller.Subscribe(2, new StringArray("MSFT US Equity"), false);   // no disconnect came for topic 2
            // The second disconnect for topic 1 reaches no provider.
            _controller.Disconnect(1);
            _controller.Disconnect(1);
            _controller.StopProvider();

            Assert.Equal(new[] { "Start", "Subscribe 1 [] False", "Refresh 1", "Disconnect 1", "Stop" }, _command.Calls);
            Assert.Equal(new[] { "Start", "Subscribe 2 [IBM US Equity] False", "Disconnect 2", "Subscribe 2 [MSFT US Equity] False", "Stop" }, _default.Calls);
            Assert.Single(_excel.Ticks);
            // The one tick carries the text given to the controller's constructor, though no
            // provider ticked in this test.
            Assert.Equal("#requested", _excel.Ticks[0].Value);
        }
    }
}
