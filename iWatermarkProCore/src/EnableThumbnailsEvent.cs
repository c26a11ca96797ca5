/*
 * Prism event type carrying a single bool payload between publishers and subscribers.
 */
using Prism.Events;

namespace iWatermarkPro.Core
{
    public class EnableThumbnailsEvent : PubSubEvent<bool>
    {
    }
}
