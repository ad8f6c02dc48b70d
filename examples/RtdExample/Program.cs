/*
 * Drives a TopicDataController over a HistoryDataProvider wrapped in a
 * SuspendibleTopicDataProvider, printing each tick to the console through Cells.
 * HistoryDataProvider turns each subscription's arguments into a description text, or the
 * RtdException message, stores it under the topic id, and ticks it at once with a count shared by
 * all topics. Main starts the controller with Cells as the tick sink, subscribes topics 1 to 4,
 * refreshes through both the provider and the controller, then stops.
 */
using System;
using System.Collections.Generic;
using Talrotro.Rtd.Framework;
using Talrotro.Rtd.Framework.Subscription;
using Talrotro.Util;
using Talrotro.Util.Collections;

// Plays the part of the RTD server that Excel calls, and joins the framework's classes as such a server does.
class Program
{
    static void Main()
    {
        var marketData = new HistoryDataProvider();
        var server = new TopicDataController(new SuspendibleTopicDataProvider(marketData, "example", new Setting(false), new Setting(true)), "#requested");
        server.StartProvider(new Cells());

        Console.WriteLine("Subscribe a history request with fields and options:");
        server.Subscribe(1, new Args("IBM US Equity", "PX_LAST, PX_OPEN", "20200101", "20201231", "periodicity=actualweekly"), false);
        Console.WriteLine("Subscribe a history request without its end date:");
        server.Subscribe(2, new Args("IBM US Equity", "PX_LAST", "20200101"), false);
        Console.WriteLine("Suspend updates (\"#suspend\",\"1\"):");
        server.Subscribe(3, new Args("#suspend", "1"), false);
        Console.WriteLine("A tick arrives for cell 1 while suspended (not shown):");
        // Calls the inner provider directly, not through the controller, so its tick goes to
        // whatever sink was passed to marketData's StartProvider.
        marketData.Refresh(1);
        Console.WriteLine("Resume updates (\"#suspend\",\"0\"), the held tick is shown:");
        server.Subscribe(4, new Args("#suspend", "0"), false);
        Console.WriteLine("Refresh cell 1 (the request indicator, then the new tick):");
        server.Refresh(1);
        Console.WriteLine("Stop the provider.");
        server.StopProvider();
    }
}

/// <summary>
/// Stands in for the market-data service: reads each subscription as a history request
/// and ticks back what it read, or the "#N/A ..." text of a request that is wrong.
/// </summary>
class HistoryDataProvider : ITopicDataProvider
{
    readonly Dictionary<int, string> _requests = new Dictionary<int, string>();
    ITopicAsyncEvent _topicEvent;
    /// <summary>
    /// One counter for all topics, so the tick number grows across topics: topic 1 ticks 1, then
    /// topic 2 ticks 2.
    /// </summary>
    int _tickCount;

    public void StartProvider(ITopicAsyncEvent topicEvent) { _topicEvent = topicEvent; }

    public object Subscribe(int topicId, IStringList args, bool keepExistingValue)
    {
        try
        {
            var history = new HistorySubscription(args);
            _requests[topicId] = string.Format("{0} [{1}] {2}-{3} {4}", history.Security, string.Join(",", history.Fields),
                history.StartDateString, history.EndDateString, history.Periodicity);
        }
        catch (RtdException ex)
        {
            // A rejected request still gets an entry holding the exception message, so Refresh can
            // tick it like any other topic.
            _requests[topicId] = ex.Message;
        }
        // Ticks the new topic at once, which needs StartProvider to have set _topicEvent first.
        Refresh(topicId);
        return null;
    }

    public void Refresh(params int[] topicIdList)
    {
        // Each id must be subscribed and not disconnected, or the dictionary lookup throws
        // KeyNotFoundException.
        foreach (int topicId in topicIdList)
            _topicEvent.OnDataTick(topicId, string.Format("{0} (tick {1})", _requests[topicId], ++_tickCount));
    }

    public void Disconnect(int topicId) { _requests.Remove(topicId); }

    public void StopProvider() { _topicEvent = null; }
}

/// <summary>
/// Shows each tick as Excel would show it in a cell.
/// </summary>
class Cells : ITopicAsyncEvent
{
    public void OnDataTick(int topicId, object data) { Console.WriteLine("  cell {0}: {1}", topicId, data); }
}

class Args : IStringList
{
    readonly string[] _strings;
    public Args(params string[] strings) { _strings = strings; }
    public int Count { get { return _strings.Length; } }
    public string this[int index] { get { return _strings[index]; } }
}

class Setting : ISetting<bool>, ISettingReader<bool>
{
    public Setting(bool value) { Value = value; }
    public bool Value { get; set; }
}
