/*
 * Prism event type; subscribers receive the bool passed to Publish.
 */
using Prism.Events;

namespace iWatermarkPro.Core
{
    public class RemoveBottomPanelThumbnailsEvent : PubSubEvent<bool>
    {

    }
}
