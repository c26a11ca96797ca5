/*
 * Prism event type that delivers a single bool payload to subscribers.
 */
using Prism.Events;

namespace iWatermarkPro.Core
{
    public class ApplyWatermarkInEditorEvent : PubSubEvent<bool>
    {

    }
}
