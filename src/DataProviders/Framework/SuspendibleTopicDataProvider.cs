using System;
using System.Collections.Generic;
using Talrotro.Util;
using Talrotro.Util.Collections;
using NLog;

namespace Talrotro.Rtd.Framework
{
    /// <summary>
    /// Delegates all responsibility to an underlying <c>ITopicDataProvider</c>, but 
    /// provides the ability to suspend or resume updates.
    /// </summary>
    /// <remarks>
    /// When updates are suspended, Excel will receive no new values from this data
    /// provider.  New values and subscriptions recieved while updates are suspended
    /// will be captured; upon resumption of updates, these values and subscriptions 
    /// are relayed to their corresponding topics.
    /// 
    /// This class suspends and resumes updates by sending commands through the subscription
    /// mechanism. From Excel, subscribe to a topic with 
    /// a first argument equal to the defined <c>COMMAND_SUSPEND</c> constant.  This
    /// special subscription will be interpretted as a update suspension command.
    /// </remarks>
    public class SuspendibleTopicDataProvider : ITopicDataProvider, ITopicAsyncEvent
    {
        #region Constructors
        /// <summary>
        /// Suspended is assigned before the setting field, so starting suspended does not write
        /// back to the setting. The refresh-resubscribe value is read once here and never re-read.
        /// </summary>
        public SuspendibleTopicDataProvider(ITopicDataProvider underlyingDataProvider, string groupCookie, ISetting<Boolean> updatesSuspendedSetting, ISettingReader<Boolean> refreshResubscribeSetting)
        {
            _underlyingDataProvider = underlyingDataProvider;
            GroupCookie = groupCookie;
            Suspended = updatesSuspendedSetting.Value;
            _updatesSuspendedSetting = updatesSuspendedSetting;
            _refreshResubscribeSetting = refreshResubscribeSetting.Value;
        }
        #endregion

        #region Members
        //
        // Public
        //
        public bool Suspended
        {
            get
            {
                return _suspended;
            }
            set
            {
                // Checked again under the lock because another thread may have made the same
                // change in the meantime.
                if (_suspended != value)
                {
                    lock (_suspendLock)
                    {
                        if (_suspended == value)
                           // another thread gets here first
                            return;

                        _suspended = value;
                        // Without a setting, the state is kept in memory only.
                        if (_updatesSuspendedSetting != null)
                            // it's basically global setting remains between session of Excel.
                            _updatesSuspendedSetting.Value = _suspended;
                        
                        if (_suspended)
                            LOGGER.Trace("Suspending data ticks");
                        else
                        {
                            LOGGER.Trace("Resuming data ticks");
                            // On resume, held subscriptions are passed on with keepExistingValue
                            // false and then buffered ticks are sent. Topics still marked
                            // TICK_FLAG never received a valid value, so nothing is sent for them.
                            foreach (int topicId in _pendingSubscriptions.Keys)
                                _underlyingDataProvider.Subscribe(topicId, _pendingSubscriptions[topicId], false);
                            
                            foreach (int topicId in _pendingDataticks.Keys)
                            {
                                if ((_pendingDataticks[topicId] as string) != TICK_FLAG)
                                    _underlyingTopicEvent.OnDataTick(topicId, _pendingDataticks[topicId]);
                            }
                        }
                        // Both buffers are cleared on either transition, so suspending also
                        // discards any pending AVERT_TICK_FLAG markers.
                        _pendingSubscriptions.Clear();
                        _pendingDataticks.Clear();
                    }
                }
            }
        }

        #region ITopicDataProvider Members
        public void StartProvider(ITopicAsyncEvent topicEvent)
        {
            LOGGER.Trace("Starting SuspendibleTopicDataProvider");
            _underlyingTopicEvent = topicEvent;
            // Registers itself as the underlying provider's event sink so that every tick passes
            // through OnDataTick.
            _underlyingDataProvider.StartProvider(this);
            // The static registry lets a suspend command from any instance reach all active
            // providers that share its GroupCookie.
            if (!_activeProviders.ContainsKey(this))
                _activeProviders[this] = this;
            _active = true;
        }

        public object Subscribe(Int32 topicId, IStringList args, bool keepExistingValue)
        {
            // Before StartProvider or after StopProvider, subscriptions are ignored and return
            // null.
            if (!_active)
                return null;

            string command = (args.Count > 0) ? args[0] : null;
            if ((command != null) && (command.Equals(COMMAND_SUSPEND)))
            {
                //
                // Command processing (need to handle these specially, since
                // we can no longer intercept subscriptions from the underlying
                // data provider to capture pending updates)
                //
                _suspendTopicID = topicId;  // Captures which subscription should be given resume data ticks
                // A second argument of "1" suspends and any other value resumes; the returned
                // value is this provider's resulting state.
                foreach (SuspendibleTopicDataProvider provider in SuspendibleTopicDataProvider._activeProviders.Values)
                {
                    // the group cookie limits the command to the providers of the same group
                    if(provider.GroupCookie==this.GroupCookie)
                        provider.Suspended = (args[1] == "1");
                }

                return Suspended;
            }

            //
            // Standard subscription
            //
            if (Suspended)
            {
                lock (_suspendLock)
                {
                    if (Suspended)
                    {
                        // A resubscription that keeps its value is held and replayed on resume.
                        // Other subscriptions go through now, marked so their first tick is still
                        // delivered.
                        if (keepExistingValue && !_refreshResubscribeSetting)
                        {
                            _pendingSubscriptions[topicId] = args;  // Capture subscriptions made while suspended
                            return null;
                        }
                        _pendingDataticks[topicId] = TICK_FLAG;     // Capture models to update recieved while suspended, and ensures clearing of subscription on resume (conflation)
                    }
                }
            }
            else
                if (keepExistingValue && !_refreshResubscribeSetting) // prevent #N/A N/A conflation on Refresh
            {
                // While running, a value-keeping resubscription marks its topic so that the next
                // tick is dropped.
                lock (_suspendLock)
                {
                 _pendingDataticks[topicId] = AVERT_TICK_FLAG; 
                }
            }
            return _underlyingDataProvider.Subscribe(topicId, args, keepExistingValue);
         }

        public void Refresh(params Int32[] topicIdList)
        {
            if (_suspended)
            {
                lock (_suspendLock)
                {
                    if (_suspended)
                    {
                        LOGGER.Trace("Refreshing suspended subscriptions");
                        // A held subscription is passed on now with keepExistingValue true but
                        // stays held, so it is replayed again on resume.
                        foreach (Int32 topicId in topicIdList)
                        {
                            //
                            // Refreshing dormant topic: make sure this SDP passes token to new subscription
                            //
                            if (_pendingSubscriptions.ContainsKey(topicId))
                               _underlyingDataProvider.Subscribe(topicId, _pendingSubscriptions[topicId], true);
                            
                            _pendingDataticks[topicId] = TICK_FLAG; // Capture or re-capture (refresh) models to update recieved while suspended, and ensures clearing of subscription on resume (conflation)
                        }
                    }
                }
            }
            // The underlying provider is refreshed whether or not updates are suspended.
            _underlyingDataProvider.Refresh(topicIdList);
        }

        public void Disconnect(int topicId)
        {
            // The suspend command topic was never subscribed underneath, so its disconnect is not
            // forwarded.
            if (topicId == _suspendTopicID)
                _suspendTopicID = -1;
            else
                _underlyingDataProvider.Disconnect(topicId);
        }

        public void StopProvider()
        {
            LOGGER.Trace("Stopping SuspendibleTopicDataProvider");

            _underlyingDataProvider.StopProvider();
            // Leaving the registry stops later suspend commands from reaching this instance.
            _activeProviders.Remove(this);
            _active = false;
		}

        #endregion

        #region ITopicAsyncEvent Members

        public void OnDataTick(Int32 topicId, object data)
        {
            if (Suspended)
            {
                lock (_suspendLock)
                {
                    if (Suspended)
                    {
                        // A topic still marked TICK_FLAG has no value yet, so the tick is
                        // forwarded at once.
                        if (_pendingDataticks.ContainsKey(topicId) && ((_pendingDataticks[topicId] as string) == TICK_FLAG))
                        {
                            //
                            // No value yet, so send it without any filtering of isReady
                            //
                            _underlyingTopicEvent.OnDataTick(topicId, data);
                        }

                        // The "#N/A N/A" placeholder is not buffered. If it arrives first, the
                        // TICK_FLAG stays and the next tick is forwarded as well.
                        if (IsValidData(data))
                            _pendingDataticks[topicId] = data;
                        
                        return;
                    }
                }
            }
            else
                if (!_refreshResubscribeSetting)
                {
                    // The marker is replaced by null, so only one tick per resubscription is
                    // dropped.
                    if (_pendingDataticks.ContainsKey(topicId) && ((_pendingDataticks[topicId] as string) == AVERT_TICK_FLAG))
                    {
                        // the first tick after a resubscription is dropped to avoid N/A N/A conflation
                        lock (_suspendLock)
                        {
                            _pendingDataticks[topicId] = null;
                        }
                        return; // omit
                    }
                }
            
            _underlyingTopicEvent.OnDataTick(topicId, data);
        }

        #endregion
        #endregion
        #region Helpers
        /// <summary>
        /// Returns false for the "not available" placeholder value.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static bool IsValidData(object data)
        {
            return (data as string) != RtdException.NaNotAvailableMsg;
        }
        #endregion

        #region Fields
        const string COMMAND_SUSPEND = "#suspend"; // suspends and resumes updates from an Excel subscription
        static readonly Dictionary<SuspendibleTopicDataProvider, SuspendibleTopicDataProvider> _activeProviders = new Dictionary<SuspendibleTopicDataProvider, SuspendibleTopicDataProvider>();
        private readonly ITopicDataProvider _underlyingDataProvider;
        private ITopicAsyncEvent _underlyingTopicEvent;
        private ISetting<bool> _updatesSuspendedSetting;

        // Settings
        bool _refreshResubscribeSetting; 
        bool _active; 
        //This GROUP COOKIE only allow suspend those grouped providers only.
        public readonly string GroupCookie;

        // Subscription State
        bool _suspended;
        /// <summary>
        /// Both buffers are keyed by topic id and are written only under _suspendLock.
        /// </summary>
        Dictionary<Int32, IStringList> _pendingSubscriptions = new Dictionary<Int32, IStringList>();
        Dictionary<Int32, object> _pendingDataticks = new Dictionary<Int32, object>();
        /// <summary>
        /// -1 means there is no current suspend command topic.
        /// </summary>
        Int32 _suspendTopicID = -1;
        /// <summary>
        /// Markers kept in _pendingDataticks in place of a value.
        /// </summary>
        const string TICK_FLAG = "#TICK_FLAG";
        const string AVERT_TICK_FLAG = "#AVERT_TICK_FLAG";
        Object _suspendLock = new object();

        static readonly Logger LOGGER = LogManager.GetCurrentClassLogger();
        #endregion
    }
}
