/*
 * Prism event type with a bool payload handed to every subscriber.
 */
using Prism.Events;

namespace iWatermarkPro.Core
{
    public class EnableRenameEvent : PubSubEvent<bool>
    {
    }
}
