/*
 * Prism event type carrying a single string payload to subscribers.
 */
using Prism.Events;

namespace iWatermarkPro.Core
{
    public class SetOutputFolderEvent : PubSubEvent<string>
    {

    }
}
