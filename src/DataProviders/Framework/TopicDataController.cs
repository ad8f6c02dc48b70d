using System;
using System.Collections.Generic;
using Talrotro.Util.Collections;

namespace Talrotro.Rtd.Framework
{
	/// <summary>
	/// Routes subscriptions to the installed data providers.  Subscriptions whose first
	/// argument is a registered "#" command go to that command's provider; all others
	/// are routed to the default data provider.
	/// </summary>
	public class TopicDataController : ITopicDataProvider, ITopicAsyncEvent
	{
        /// <summary>
        /// Only the first character of this prefix is compared when routing.
        /// </summary>
        public const String COMMAND_PREFIX = "#";  // How subscription strings that contain commands are denoted  
		private readonly Dictionary<string, ITopicDataProvider> dataProviderRegistry = new Dictionary<string, ITopicDataProvider>();
		private readonly ITopicDataProvider defaultDataProvider;
        private readonly Dictionary<int, ITopicDataProvider> topicOwner = new Dictionary<int, ITopicDataProvider>();
        private ITopicAsyncEvent underlyingTopicEvent;
		private readonly object _requestIndicator;

		public TopicDataController(ITopicDataProvider defaultDataProvider, object requestIndicator)
		{
			this.defaultDataProvider = defaultDataProvider;
			_requestIndicator = requestIndicator;
		}

		/// <summary>
		/// Dictionary.Add throws if the command is already installed. Providers installed after
		/// StartProvider are not started.
		/// </summary>
		public void InstallDataProvider(string command, ITopicDataProvider provider)
		{
			dataProviderRegistry.Add(command, provider);
		}
        
		#region ITopicDataProvider Members

		/// <summary>
		/// The controller registers itself as every provider's event sink and forwards ticks
		/// unchanged in OnDataTick.
		/// </summary>
		public void StartProvider(ITopicAsyncEvent topicEvent)
		{
			underlyingTopicEvent = topicEvent;
			defaultDataProvider.StartProvider(this);
			foreach (ITopicDataProvider provider in dataProviderRegistry.Values)
				provider.StartProvider(this);
		}

		/// <summary>
		/// Excel-initiated data model subscription
		/// </summary>
		/// <param name="topicId">Excel's unique ID for the data model topic</param>
		/// <param name="args">List of arguments for the subscription</param>
		/// <param name="keepExistingValue">If <c>false</c>, the model being subscribed
		/// is requested to forget any cached value it may hold.  This event is sent to the model
		/// when the user requests a recalculation of cells containing subscriptions.  It's up
		/// to the individual data providers to decide how to handle this communication event.
		/// Some data providers will ignore it altogether, and others might rely on it to force
		/// activity that will result in a <c>OnDataTick</c> event.</param>
		/// <returns>The value returned by the data provider that owns the subscription.</returns>
		public object Subscribe(Int32 topicId, IStringList args, bool keepExistingValue)
		{
            // A topic id still owned here is disconnected first; otherwise topicOwner.Add would
            // throw on the duplicate.
            CheckForLostDisconnect(topicId);
		
			// Which data provider owns this subscription?
			ITopicDataProvider provider = defaultDataProvider;
			IStringList newArgs = args;
			string command = string.Empty;
			if (args.Count > 0)
				command = args[0];
			// A "#" argument that is not registered goes to the default provider with its
			// arguments unchanged.
			if (command.Length > 0 && command[0] == COMMAND_PREFIX[0])      
			{
				//  If TryGetValue fails, the subscription is for the
				//  default data provider, so we keep the old values of provider
				//  and newArgs
                
				ITopicDataProvider commandProvider;
				if (dataProviderRegistry.TryGetValue(command, out commandProvider))
				{
					provider = commandProvider;
					// The command argument is removed, so the provider sees its own arguments
					// starting from index 0.
					newArgs = new StringListSubset(newArgs, 1);
				}
			}

            topicOwner.Add(topicId, provider);
			return provider.Subscribe(topicId, newArgs, keepExistingValue);
		}

		public void Refresh(params Int32[] topicIdList)
		{
			for (int i = 0; i < topicIdList.Length; ++i)
			{
                int topicId = topicIdList[i];
				ITopicDataProvider provider;
				// Topics this controller does not own are skipped. Each owned topic first gets the
				// request indicator as its value and is then refreshed individually.
				if(topicOwner.TryGetValue(topicId, out provider)) {
                    // We can refresh only the ones for which we are the data providers
                    // That way, the default data provider doesn't get the Refresh for
                    // the specialized subscriptions
					underlyingTopicEvent.OnDataTick(topicId, _requestIndicator);
					provider.Refresh(topicId);
                }
			}
		}

		public void Disconnect(int topicId)
		{
            ITopicDataProvider provider;
            // Unknown topic ids are ignored.
            if (topicOwner.TryGetValue(topicId, out provider))
            {
                provider.Disconnect(topicId);
                topicOwner.Remove(topicId);
            }
		}
		public void StopProvider()
		{
			defaultDataProvider.StopProvider();
			foreach (ITopicDataProvider provider in dataProviderRegistry.Values)
				provider.StopProvider();
		}
		#endregion
		#region ITopicAsyncEvent Members
		public void OnDataTick(Int32 topicId, object data)
		{
			underlyingTopicEvent.OnDataTick(topicId, data);
		}
		#endregion

        private void CheckForLostDisconnect(int topicId)
        {
            if (topicOwner.ContainsKey(topicId)) {
                Disconnect(topicId);
            }
        }
        
    }
}
