/*
 * Event sink that discards every data tick it receives.
 */
namespace Talrotro.Rtd.Framework
{
	public class TopicAsyncEventNull : ITopicAsyncEvent
	{
		public void OnDataTick(int topicId, object data) { }
	}
}
