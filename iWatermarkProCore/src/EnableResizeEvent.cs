/*
 * Prism event type; subscribers receive the bool value passed to Publish.
 */
using Prism.Events;

namespace iWatermarkPro.Core
{
    public class EnableResizeEvent : PubSubEvent<bool>
    {
    }
}
