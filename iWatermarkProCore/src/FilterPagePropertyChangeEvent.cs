/*
 * Prism event type that delivers a bool payload to its subscribers.
 */
using Prism.Events;

namespace iWatermarkPro.Core
{
    public class FilterPagePropertyChangeEvent : PubSubEvent<bool>
    {
    }
}
