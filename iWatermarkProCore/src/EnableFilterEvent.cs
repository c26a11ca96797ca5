/*
 * Prism event type carrying one bool, reached through the aggregator's GetEvent.
 */
using Prism.Events;

namespace iWatermarkPro.Core
{
    public class EnableFilterEvent : PubSubEvent<bool>
    {
    }
}
