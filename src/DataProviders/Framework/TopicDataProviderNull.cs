/*
 * Data provider whose every call does nothing; Subscribe returns null, so no topic receives a
 * value from it.
 */
using Talrotro.Util.Collections;

namespace Talrotro.Rtd.Framework
{
	public class TopicDataProviderNull : ITopicDataProvider
	{
		public void StartProvider(ITopicAsyncEvent topicEvent) {}

		public object Subscribe(int topicId, IStringList args, bool keepExistingValue)
		{
			return null;
		}

		public void Refresh(params int[] topicIdList) {}

		public void Disconnect(int topicId) {}

		public void StopProvider() {}
	}
}
