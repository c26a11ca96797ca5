/*
 * Checks that SetThumbnailsFolderEvent, looked up twice through EventAggregatorManager.Get(), acts
 * as one event. A payload published through the second lookup reaches a subscriber made on the
 * first, and nothing reaches that subscriber after Unsubscribe.
 */
using iWatermarkPro.Core;
using Prism.Events;
using System.Collections.Generic;
using Xunit;

namespace iWatermarkPro.Tests
{
    public class EventAggregatorTests
    {
        [Fact]
        public void EventFromManagerReachesSubscriberUntilUnsubscribed()
        {
            var received = new List<string>();
            var folderEvent = EventAggregatorManager.Get().GetEvent<SetThumbnailsFolderEvent>();
            SubscriptionToken token = folderEvent.Subscribe(received.Add);

            EventAggregatorManager.Get().GetEvent<SetThumbnailsFolderEvent>().Publish("first");
            folderEvent.Unsubscribe(token);
            folderEvent.Publish("second");

            Assert.Equal(new[] { "first" }, received);
        }
    }
}
