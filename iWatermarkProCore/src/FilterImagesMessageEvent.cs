/*
 * Prism event type whose payload is one string passed to subscribers.
 */
using Prism.Events;

namespace iWatermarkPro.Core
{
    public class FilterImagesMessageEvent : PubSubEvent<string>
    {

    }
}
