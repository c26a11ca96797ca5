/*
 * Prism event type whose payload is a single int sent to subscribers.
 */
using Prism.Events;

namespace iWatermarkPro.Core
{
    public class ChangeOutputFormatEvent : PubSubEvent<int>
    {
    }
}
