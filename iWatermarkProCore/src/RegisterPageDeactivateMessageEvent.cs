/*
 * Prism event type carrying a single bool payload to subscribers.
 */
using Prism.Events;

namespace iWatermarkPro.Core
{
    public class RegisterPageDeactivateMessageEvent : PubSubEvent<bool>
    {
    }
}
