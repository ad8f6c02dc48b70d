/*
 * Simple implementations of the list, tick sink, provider and setting interfaces for the tests to
 * wire into the framework; each records what it receives, so tests can assert on the order and
 * content of calls.
 */
using System.Collections.Generic;
using Talrotro.Util;
using Talrotro.Util.Collections;

namespace Talrotro.Rtd.Framework.Tests
{
    // The parts that the RTD server, the library's caller, hands in.

    class StringArray : IStringList
    {
        readonly string[] _items;
        public StringArray(params string[] items) { _items = items; }
        public int Count { get { return _items.Length; } }
        public string this[int index] { get { return _items[index]; } }
    }

    /// <summary>
    /// Keeps each tick as a topic id and value pair, in arrival order, so a test can compare what
    /// was delivered.
    /// </summary>
    class TickRecorder : ITopicAsyncEvent
    {
        public readonly List<KeyValuePair<int, object>> Ticks = new List<KeyValuePair<int, object>>();
        public void OnDataTick(int topicId, object data) { Ticks.Add(new KeyValuePair<int, object>(topicId, data)); }
    }

    /// <summary>
    /// Logs each call as one text line; for example, Subscribe(1, ["a","b"], false) gives
    /// "Subscribe 1 [a,b] False". StartProvider keeps the event sink, so a test can push ticks as
    /// if this provider sent them.
    /// </summary>
    class ProviderRecorder : ITopicDataProvider
    {
        public readonly List<string> Calls = new List<string>();
        public ITopicAsyncEvent TopicEvent;

        public void StartProvider(ITopicAsyncEvent topicEvent) { TopicEvent = topicEvent; Calls.Add("Start"); }
        public object Subscribe(int topicId, IStringList args, bool keepExistingValue)
        {
            var strings = new List<string>();
            for (int i = 0; i < args.Count; ++i) strings.Add(args[i]);
            Calls.Add(string.Format("Subscribe {0} [{1}] {2}", topicId, string.Join(",", strings), keepExistingValue));
            return "subscribed";
        }
        public void Refresh(params int[] topicIdList) { Calls.Add("Refresh " + string.Join(",", topicIdList)); }
        public void Disconnect(int topicId) { Calls.Add("Disconnect " + topicId); }
        public void StopProvider() { Calls.Add("Stop"); }
    }

    /// <summary>
    /// Implements both the writable and the read-only setting interface, so one instance fits
    /// either slot and a test can read back what the code wrote.
    /// </summary>
    class BoolSetting : ISetting<bool>, ISettingReader<bool>
    {
        public BoolSetting(bool value) { Value = value; }
        public bool Value { get; set; }
    }
}
