/*
 * Prism event type whose payload is one string for subscribers.
 */
using Prism.Events;

namespace iWatermarkPro.Core
{
    public class RenamePreviewTextChangeEvent : PubSubEvent<string>
    {

    }
}
